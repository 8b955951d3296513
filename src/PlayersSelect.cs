using UnityEngine;
using UnityEngine.UI;


//This is the element in the second menu for changing number of players
public class PlayersSelect : MonoBehaviour
{
    public Slider main;
    public Text playerCount;

    private static int minPlayers = 4;
    private static int maxPlayers = 9;

    //Start with this many players
    public static int numPlayers = minPlayers;
    
    // Start is called before the first frame update
    void Start()
    {
        //Set starting values
        playerCount.text = "Players: " + minPlayers.ToString();
        // The label and count are reset to the minimum, but the slider's own value is not.
        numPlayers = minPlayers;
      
        //Add the listener
        main.onValueChanged.AddListener((float val) => { ValueChangeCheck(); });
    }

    private void ValueChangeCheck()
    {
        //The value is between 0.0 and 1.0, and the number of players is an int between 4 and 9
        //we want to convert the float value of slider to the player count

        int val = TranslateSliderValue(main.value);
        playerCount.text = "Players: " + val.ToString();
    }

    /// <summary>
    /// With 4..9 the step is 1/5 = 0.2; 0.1 gives 4, 0.3 gives 5, 0.95 gives 8, and only exactly
    /// 1.0 reaches the fallback of 9.
    /// </summary>
    private int TranslateSliderValue(float sliderValue)
    {
        //Slider is only limited by increments of 0.2, there are
        //also not enough divisions to cover the amount of players
        //This method finds out what the closest value to the player count it 

        //e.g. if min/max were like 0/10, increments would be 0.1, and the 
        //possible numbers are 0-10. This won't work when there are only 6 divisions
        //because min/max are 4/9. So we need to interpolate values from 0-0.2 into 4-9
        //For example 0.01 - 0.15 -> 4, 0.16 - 0.3 -> 5, etc...

        float increment = 1.0f / (maxPlayers - minPlayers);
        float compVal = increment;
        for (int i = 0; i < maxPlayers; i++)
        {
            if(sliderValue < compVal)
            {
                // Writes the static count as a side effect, which the game reads after the menu.
                numPlayers = minPlayers + i;
                return minPlayers + i;
            }
            compVal += increment;
        }

        // The slider's value of 1.0 is not below any step, so it ends here, but numPlayers is not
        // set on this path.
        return maxPlayers;
    }

}
