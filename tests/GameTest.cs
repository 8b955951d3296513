using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

//Runs the scenes as the program does: the host's scenes, frames in game time, clicks on named buttons
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string dataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    protected GameTest()
    {
        Application.persistentDataPath = dataPath;
        Console.SetOut(output);
        Program.RegisterScenes();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
    }

    protected static string SavePath
    {
        get { return Application.persistentDataPath + "/gameInfo.dat"; }
    }

    //A typed line, and what the program printed for it
    protected string Run(string line)
    {
        int start = output.GetStringBuilder().Length;
        Program.Run(line);
        return output.ToString().Substring(start);
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        RunUntil(() => false, 0.04f);
    }

    protected static bool RunUntil(Func<bool> done, float seconds = 30f)
    {
        float end = Time.time + seconds;
        while (!done() && Time.time < end)
        {
            MonoBehaviour.RunFrame();
        }
        return done();
    }

    protected static T Find<T>() where T : Component
    {
        return SceneManager.sceneObjects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    protected static void Click(string name)
    {
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
    }

    protected static string Label(string name)
    {
        return GameObject.Find(name)?.GetComponentInChildren<Text>().text;
    }

    //Cards stop moving within 0.05 of where they go
    protected static void AssertNear(Vector2 expected, Vector2 actual)
    {
        Assert.InRange(actual.x, expected.x - 0.05f, expected.x + 0.05f);
        Assert.InRange(actual.y, expected.y - 0.05f, expected.y + 0.05f);
    }

    protected static string AddOn(Player player)
    {
        return player.addOn?.GetComponent<SpriteRenderer>().sprite.name;
    }

    //A new game of this size and dealer, run to the first click: values are dealt to seat 0, 1, ...
    //in turn, and the rest of the deck follows in order
    protected TableScript NewTable(int players, int dealer, params int[] values)
    {
        PlayersSelect.numPlayers = players;
        TableScript.loadGame = false;
        TableScript table;
        do
        {
            Load("GameScene");
            table = Find<TableScript>();
        }
        while (table.dealer != dealer);

        Card[] cards = new Card[52];
        for (int i = 0; i < cards.Length; i++)
        {
            int index = i < players ? (i + dealer + 1) % players : i;
            cards[i] = new Card(i % 4, index < values.Length ? values[index] : 0);
        }
        table.deck.SetCards(cards);
        Run("");
        return table;
    }
}
