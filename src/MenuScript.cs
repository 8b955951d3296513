using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//This is the script for the first scene, it contains
//a few buttons to start the game, continue a game
//how to play and settings.
public class MenuScript : MonoBehaviour
{
    //Cards for special effects
    public GameObject card1;
    public GameObject card2;
    public GameObject card3;
    public GameObject card4;
    public GameObject card5;
    public GameObject card6;

    //Buttons
    public Button newGame;
    public Button continueGame;
    public Button howtoplay;

    //Controls on and off constantly dissplaying cards
    public static bool menuShowing = true;

    // Start is called before the first frame update
    void Start()
    {
        //Prepare buttons
        newGame.onClick.AddListener(ClickedStart);
        continueGame.onClick.AddListener(ClickedContinue);
        howtoplay.onClick.AddListener(ClickedHowToPlay);

        //Check if a game exists, if not there is nothing to continue
        if (!CheckForSavedGame())
        {
            // Found by object name, so the button must be called ContinueGame in the scene.
            GameObject.Find("ContinueGame").SetActive(false);
        }

        //Prepare the card sprites for displaying
        GameObject[] cardObjects = new GameObject[] { card1, card2, card3, card4, card5, card6 };
        CardScript[] cardScripts = new CardScript[cardObjects.Length];

        for(int i = 0; i < cardObjects.Length; i++)
        {
            cardScripts[i] = cardObjects[i].GetComponent<CardScript>();
        }

        StartCoroutine(CardActions(cardScripts));
    }

    private void ClickedStart()
    {
        //Load the game scene
        TableScript.loadGame = false;
        SceneManager.LoadScene("GameScene");
    }

    private void ClickedContinue()
    {
        //Load the game scene, but with the instruction to continue game
        TableScript.loadGame = true;
        SceneManager.LoadScene("GameScene");
    }

    private void ClickedHowToPlay()
    {
        SceneManager.LoadScene("HowToPlayScene");
    }


    private bool CheckForSavedGame()
    {
        //Game is stored in application path
        // Must match the file name the saved game is written to, or Continue stays hidden.
        string path = Application.persistentDataPath + "/gameInfo.dat";

        return System.IO.File.Exists(path);
    }

    //This will constantly flip over the 6 cards to display to the user
    //Just to look cool
    IEnumerator CardActions(CardScript[] cardScripts)
    {
        yield return new WaitForSeconds(0.5f);
        float waitTime = 0.25f;
        float displayTime = 0.8f;

        // menuShowing is static and is never reset here, so once false the cards stay still even
        // on return to the menu.
        while (menuShowing)
        {
            //Flip over all cards to display sprites
            for (int i = 0; i < cardScripts.Length; i++)
            {
                CardScript cs = cardScripts[i];
                // A new face is set before each flip so every round shows different cards.
                cs.cardSprite = RandomSprite();
                yield return new WaitForSeconds(waitTime);
                cs.Flip();
            }

            //Pause to let user view the cards
            yield return new WaitForSeconds(displayTime);

            //Flip back cards in the opposite direction
            for (int i = cardScripts.Length - 1; i > -1; i--)
            {
                CardScript cs = cardScripts[i];    
                yield return new WaitForSeconds(waitTime);
                cs.Flip();
            }

            //Pause to let user see the backs
            yield return new WaitForSeconds(displayTime);
        }

    }

    Sprite RandomSprite()
    {
        int suit = Random.Range(0, 4);
        int val = Random.Range(0, 13);

        // Builds names like 0h or 12c from 0..12 and the h, d, s, c letters; resources must use
        // that scheme.
        string path = val.ToString();
        switch (suit)
        {
            case 0:
                path += "h";
                break;
            case 1:
                path += "d";
                break;
            case 2:
                path += "s";
                break;
            case 3:
                path += "c";
                break;
        }

        //Load first element of the sprite found with path
        //"Images/Cards/" is just the folder containing all card sprites
        Sprite[] sprites = Resources.LoadAll<Sprite>("Images/Cards/" + path);
        if (sprites.Length > 0)
        {
            return sprites[0];
        }

        return null;
    }

}
