/*
 * Shows the how-to-play screen, sizing the scroll view to the full screen and going back to the
 * menu scene when the back button is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HowToPlayScript : MonoBehaviour
{
    public GameObject scrollView;
    public Button back;

    // Start is called before the first frame update
    void Start()
    {
        back.onClick.AddListener(ClickedBack);

        RectTransform t = scrollView.GetComponent<RectTransform>();
        t.sizeDelta = new Vector2(Screen.width, Screen.height);
    }

    private void ClickedBack()
    {
        SceneManager.LoadScene("MenuScene");
    }
}
