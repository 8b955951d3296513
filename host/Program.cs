// Plays the Unity player's part: builds the objects of each scene that the scripts use, runs frames
// in game time, reads clicks as typed lines and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    //What each Text last showed, so that texts shown between waits are printed too
    static Dictionary<Text, string> shownTexts = new Dictionary<Text, string>();

    /// <summary>
    /// The load only takes effect at the end of a frame, so Run("") builds the menu and runs it to
    /// its first wait; after that each console line is one Run until ReadLine gives null.
    /// </summary>
    public static void Main()
    {
        RegisterScenes();
        SceneManager.LoadScene("MenuScene");
        Run("");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// EndOfFrame calls the builder stored under the loaded name, so a scene missing here throws
    /// KeyNotFoundException when it is loaded; the tests call this without Main.
    /// </summary>
    public static void RegisterScenes()
    {
        SceneManager.scenes["MenuScene"] = BuildMenu;
        SceneManager.scenes["HowToPlayScene"] = BuildHowToPlay;
        SceneManager.scenes["GameScene"] = BuildTable;
    }

    //NAME clicks a Button, NAME VALUE sets a Slider, an empty line lets the game run on; then frames
    //run until the game waits for a click or 60 s have passed, and the screen is printed
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 0)
        {
            // Find only sees objects active with all their parents, so a button under a hidden
            // parent counts as absent, and an unknown name leaves both lookups null.
            GameObject target = GameObject.Find(words[0]);
            Button button = target?.GetComponent<Button>();
            Slider slider = target?.GetComponent<Slider>();
            float value;
            // A Button takes one word and a Slider two, with the value parsed in invariant
            // culture; anything else prints a message and returns without running a frame.
            if (button != null && words.Length == 1)
            {
                button.onClick.Invoke();
            }
            else if (slider != null && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                slider.value = value;
            }
            else
            {
                Console.WriteLine("No active button or slider for: " + line);
                return;
            }
        }
        // At 0.02 s a frame the cap is about 3000 frames; the do-while runs at least one, so an
        // empty line advances time even while the game waits.
        float end = Time.time + 60f;
        do
        {
            MonoBehaviour.RunFrame();
            // After every frame each shown Text is compared with what it last showed, so a message
            // replaced before the game waits is still printed, stamped with the game time; a
            // change to empty is recorded but not printed.
            foreach (GameObject obj in SceneManager.sceneObjects)
            {
                Text text = ShownText(obj);
                if (text != null && (!shownTexts.TryGetValue(text, out string shown) || shown != text.text))
                {
                    shownTexts[text] = text.text;
                    if (text.text != "")
                    {
                        Console.WriteLine(FormattableString.Invariant($"{Time.time:F2} s: {text.text}"));
                    }
                }
            }
        }
        while (!MonoBehaviour.waitingForClick && Time.time < end);
        Console.Write(ShowScreen());
    }

    //The game time, each active Text and Button, and each visible sprite
    static string ShowScreen()
    {
        StringBuilder screen = new StringBuilder(FormattableString.Invariant($"-- {Time.time:F2} s --\n"));
        foreach (GameObject obj in SceneManager.sceneObjects)
        {
            if (!obj.activeInHierarchy)
            {
                continue;
            }
            Button button = obj.GetComponent<Button>();
            Text text = ShownText(obj);
            SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
            // A Button prints as its object name in brackets, which is the word to type, then its
            // label found below it, e.g. [NewGame] New Game.
            if (button != null)
            {
                screen.Append("[" + obj.name + "] " + button.GetComponentInChildren<Text>().text + "\n");
            }
            else if (text != null)
            {
                screen.Append(text.text + "\n");
            }
            // This is checked apart from the text branch; the sprite line gives the position to
            // one decimal and the angle rounded to a whole number.
            if (renderer?.sprite != null)
            {
                Transform t = obj.transform;
                screen.Append(FormattableString.Invariant($"{obj.name} {renderer.sprite.name} ({t.position.x:F1}, {t.position.y:F1}) {t.rotation.angle:F0}\n"));
            }
        }
        return screen.ToString();
    }

    //An active Text that is not a Button's label
    static Text ShownText(GameObject obj)
    {
        // Only the direct parent is checked, so button labels are printed once, inside their
        // button's line, and are never logged as messages.
        return obj.activeInHierarchy && obj.transform.parent?.GetComponent<Button>() == null ? obj.GetComponent<Text>() : null;
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject obj = new GameObject();
        obj.name = name;
        obj.transform.parent = parent?.transform;
        return obj;
    }

    static Button MakeButton(string name, string label, GameObject parent = null)
    {
        GameObject obj = Make(name, parent);
        // The RectTransform must replace the Transform before the label is made, since the label's
        // parent is read from obj.transform at that moment; otherwise the label would fall outside
        // the button's children.
        obj.AddComponent<RectTransform>().sizeDelta = new Vector2(160f, 30f);
        Make(name + "Label", obj).AddComponent<Text>().text = label;
        return obj.AddComponent<Button>();
    }

    static GameObject MakeCard(string name, Vector2 position)
    {
        GameObject card = Make(name);
        card.transform.position = position;
        card.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "back", size = new Vector2(1.4f, 1.9f) };
        card.AddComponent<CardScript>();
        return card;
    }

    static void BuildMenu()
    {
        Make("Main Camera").AddComponent<Camera>();
        MenuScript menu = Make("Menu").AddComponent<MenuScript>();
        GameObject[] cards = new GameObject[6];
        for (int i = 0; i < cards.Length; i++)
        {
            // Cards sit 2.2 apart from x = -5.5, so Card1 to Card6 land at -5.5, -3.3, -1.1, 1.1,
            // 3.3 and 5.5, all at y = 2.
            cards[i] = MakeCard("Card" + (i + 1), new Vector2(-5.5f + 2.2f * i, 2f));
        }
        menu.card1 = cards[0];
        menu.card2 = cards[1];
        menu.card3 = cards[2];
        menu.card4 = cards[3];
        menu.card5 = cards[4];
        menu.card6 = cards[5];
        menu.newGame = MakeButton("NewGame", "New Game");
        menu.continueGame = MakeButton("ContinueGame", "Continue");
        menu.howtoplay = MakeButton("HowToPlay", "How to Play");

        PlayersSelect select = Make("PlayersSelect").AddComponent<PlayersSelect>();
        select.main = Make("PlayersSlider").AddComponent<Slider>();
        select.playerCount = Make("PlayerCount").AddComponent<Text>();
    }

    static void BuildHowToPlay()
    {
        HowToPlayScript howToPlay = Make("HowToPlay").AddComponent<HowToPlayScript>();
        howToPlay.scrollView = Make("ScrollView");
        howToPlay.scrollView.AddComponent<RectTransform>();
        howToPlay.back = MakeButton("Back", "Back");
    }

    static void BuildTable()
    {
        TableScript table = Make("Table").AddComponent<TableScript>();
        table.cam = Make("Main Camera").AddComponent<Camera>();
        table.cam.orthographicSize = 10f;

        //Prefabs are kept out of the scene
        table.cardSpritePrefab = MakeCard("Card", new Vector2(0f, 0f));
        table.coinSpritePrefab = Make("Coin");
        table.coinSpritePrefab.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "coin", size = new Vector2(0.6f, 0.6f) };
        // Outside sceneObjects these templates are skipped by Find, the frame loop and printing,
        // so their CardScript never starts; their Instantiate copies join the scene.
        SceneManager.sceneObjects.Remove(table.cardSpritePrefab);
        SceneManager.sceneObjects.Remove(table.coinSpritePrefab);

        // The deck and ad manager stay in the scene, so their scripts run each frame and the
        // deck's sprite is printed.
        table.deckPrefab = Make("Deck");
        table.deckPrefab.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "deck", size = new Vector2(1.4f, 1.9f) };
        table.deckPrefab.AddComponent<DeckScript>();
        table.adManagerPrefab = Make("AdManager");
        table.adManagerPrefab.AddComponent<AdManagerScript>();

        // Hiding PlayerOptions or GameInfo hides their children from Find, from frames and from
        // the screen; GameInfoText isn't a button label, so its changes print as messages.
        table.playerOptions = Make("PlayerOptions");
        MakeButton("Option1", "Swap", table.playerOptions);
        MakeButton("Option2", "Stay", table.playerOptions);
        table.gameInfo = Make("GameInfo");
        Make("GameInfoText", table.gameInfo).AddComponent<Text>();
        MakeButton("SaveAndQuit", "Save and Quit");
    }
}
