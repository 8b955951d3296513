/*
 * Plays the game through the scenes Program builds, one rule per test. Tables come from
 * GameTest.NewTable, which fixes the dealer and the dealt values, so expected cards and lives can
 * be traced by hand. Run types a line, runs frames and returns the printout; Click with RunUntil
 * serves tests that wait on a condition.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

//One test a job, through the scenes as the host builds them
public class JobTests : GameTest
{
    [Fact]
    public void MenuCardsTurnToRandomFacesAndBack()
    {
        Load("MenuScene");
        CardScript[] cards = SceneManager.sceneObjects.Select(o => o.GetComponent<CardScript>()).Where(c => c != null).ToArray();
        Assert.Equal(6, cards.Length);
        // Face names are the value then the suit letter, 0h to 12c, the endings Card.getPath
        // builds; each wait gets RunUntil's default 30 s of game time.
        string[] faces = Enumerable.Range(0, 13).SelectMany(v => "hdsc".Select(s => v.ToString() + s)).ToArray();

        Assert.True(RunUntil(() => cards.All(c => !c.isFlipping && faces.Contains(c.GetComponent<SpriteRenderer>().sprite?.name))));
        Assert.True(RunUntil(() => cards.All(c => !c.isFlipping && c.GetComponent<SpriteRenderer>().sprite.name == "back")));
    }

    [Fact]
    public void SliderSetsTheCountThatNewGameSeats()
    {
        Load("MenuScene");
        // A value of 0.5 is expected to give six players; the count text shows up in Run's output
        // because changed texts are printed as messages.
        Assert.Contains("Players: 6", Run("PlayersSlider 0.5"));
        Run("NewGame");
        Assert.Equal(6, Find<TableScript>().players.Length);
    }

    [Fact]
    public void NewGameDealsACardAndThreeCoinsToEachSeat()
    {
        // With dealer 3, NewTable's index (i + 4) % 4 is just i, so seats 0 to 3 get 5, 3, 12 and
        // 4; three coins a seat make 12, and isFlipped is expected only for seats 0 and 2.
        TableScript table = NewTable(4, 3, 5, 3, 12, 4);

        Assert.Equal(4, table.players.Length);
        Assert.Equal(12, SceneManager.sceneObjects.Count(o => o.name == "Coin(Clone)"));
        Assert.All(table.players, p => Assert.Equal(3, p.coins.Count(c => SceneManager.sceneObjects.Contains(c))));
        Assert.Equal(new[] { 5, 3, 12, 4 }, table.players.Select(p => p.card.val));
        Assert.All(table.players, p => AssertNear(p.position, p.cardSprite.transform.position));
        Assert.Equal(new[] { true, false, true, false }, table.players.Select(p => p.cardSprite.GetComponent<CardScript>().isFlipped));
        AssertNear(table.players[3].deckSlot, table.deckPrefab.transform.position);
    }

    [Fact]
    public void PlayerSwapsOrStaysAndOnlyStaysBesideAKing()
    {
        TableScript table = NewTable(4, 3, 10, 0, 5, 1);
        Assert.Equal("Swap", Label("Option1"));
        Assert.Equal("Stay", Label("Option2"));
        Click("Option1");
        Assert.Equal(0, table.players[0].card.val);
        Assert.Equal(10, table.players[1].card.val);

        table = NewTable(4, 3, 10, 0, 5, 1);
        Click("Option2");
        RunUntil(() => table.players[0].addOn != null);
        Assert.Equal("thumbsup", AddOn(table.players[0]));
        Assert.Equal(10, table.players[0].card.val);
        Assert.Equal(0, table.players[1].card.val);

        // A king in seat 1 here, or in the player's own hand next, leaves only Stay; Find gives
        // null because Option1 is hidden.
        NewTable(4, 3, 10, 12, 5, 1);
        Assert.Null(GameObject.Find("Option1"));
        Assert.Equal("Stay", Label("Option2"));
        NewTable(4, 3, 12, 0, 5, 1);
        Assert.Null(GameObject.Find("Option1"));
    }

    [Fact]
    public void ComputersStaySwapOrFrown()
    {
        TableScript table = NewTable(6, 5, 2, 3, 9, 12, 8, 0);
        Click("Option2");
        Assert.True(RunUntil(() => table.players[4].addOn != null));

        // Seats 1 and 3 show thumbs up; seat 2 frowns and keeps its 9 beside seat 3's king; seat 4
        // swaps its 8 for the dealer's ace.
        Assert.Equal("thumbsup", AddOn(table.players[1]));
        Assert.Equal("frown", AddOn(table.players[2]));
        Assert.Equal("thumbsup", AddOn(table.players[3]));
        Assert.Equal("swap", AddOn(table.players[4]));
        Assert.Equal(9, table.players[2].card.val);
        Assert.Equal(0, table.players[4].card.val);
        Assert.Equal(8, table.players[5].card.val);
    }

    [Fact]
    public void DealerDrawsOrStays()
    {
        // Seat 0 is both player and dealer, so the deal starts at seat 1 and the fourth card, 8,
        // is seat 0's; 47 is 52 less four dealt and one drawn.
        TableScript table = NewTable(4, 0, 8, 0, 0, 0, 4);
        Assert.Equal("Draw", Label("Option1"));
        Assert.Equal("Stay", Label("Option2"));
        Click("Option1");
        Assert.True(RunUntil(() => table.players[0].card.val == 4, 1f));
        Assert.Equal(47, table.deck.Count());

        NewTable(4, 0, 12, 0, 0, 0);
        Assert.Null(GameObject.Find("Option1"));
        Assert.Equal("Stay", Label("Option2"));

        // With dealer 1 the deal starts at seat 2, so seats 2, 3, 0 and 1 get 0, 0, 2 and 7, and
        // the dealer should draw the fifth card, 3.
        table = NewTable(4, 1, 2, 7, 0, 0, 3);
        Click("Option2");
        Assert.True(RunUntil(() => table.players[1].card.val == 3, 10f));
        Assert.Equal("draw", AddOn(table.players[1]));
    }

    [Fact]
    public void HighestCardBelowAKingPays()
    {
        TableScript table = NewTable(4, 3, 2, 10, 12, 1);
        Click("Option2");
        Assert.True(RunUntil(() => table.gameInfo.activeSelf));

        // Value 10 is the jack: with the king excluded, seat 1's 10 is highest, so it pays its
        // third coin, coins[2], and drops to 2 lives.
        Assert.Equal("J's Pay", table.gameInfo.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.All(table.players, p => Assert.True(p.cardSprite.GetComponent<CardScript>().isFlipped));
        Assert.True(RunUntil(() => table.players[1].lives == 2, 5f));
        Assert.DoesNotContain(table.players[1].coins[2], SceneManager.sceneObjects);
        Assert.Equal(new[] { 3, 2, 3, 3 }, table.players.Select(p => p.lives));
    }

    [Fact]
    public void NextRoundClearsCardsTakesAFreshDeckAndShowsAnAdEverySecondRound()
    {
        TableScript table = NewTable(4, 3, 0, 0, 0, 1);
        Assert.DoesNotContain("interstitial ad", Run("Option2"));
        Assert.Equal(4, SceneManager.sceneObjects.Count(o => o.GetComponent<CardScript>() != null));
        Assert.Equal(44, table.deck.Count());

        while (table.deck.Count() > 4)
        {
            table.deck.draw();
        }
        // Left with 4 cards, the next round should get a fresh deck, 48 being 52 less one deal,
        // show the ad and have seat 0 deal.
        string screen = Run("Option2");
        Assert.Contains("interstitial ad", screen);
        Assert.Equal(48, table.deck.Count());
        Assert.Equal(0, table.dealer);
        Assert.Equal(4, SceneManager.sceneObjects.Count(o => o.GetComponent<CardScript>() != null));
    }

    [Fact]
    public void PlayerOutOfLivesEndsTheGame()
    {
        TableScript PlayToGameOver()
        {
            int[] lose = { 10, 12, 0, 1 };
            TableScript lost = NewTable(4, 3, lose.Concat(lose).Concat(lose).ToArray());
            Run("Option2");
            Run("Option2");
            Click("Option2");
            Assert.True(RunUntil(() => Label("Option1") == "Play Again"));
            return lost;
        }

        TableScript table = PlayToGameOver();
        Assert.Equal("Quit", Label("Option2"));
        Assert.Equal("Game Over", table.gameInfo.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Null(GameObject.Find("SaveAndQuit"));

        Run("Option1");
        TableScript again = Find<TableScript>();
        Assert.NotSame(table, again);
        Assert.All(again.players, p => Assert.Equal(3, p.lives));

        PlayToGameOver();
        Run("Option2");
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LastPlayerInWinsAndANewGameStarts()
    {
        int[] win = { 0, 5, 5, 5 };
        TableScript table = NewTable(4, 3, win.Concat(win).Concat(win).ToArray());
        Run("Option2");
        Run("Option2");
        // The win text is caught in Run's output because texts are printed as they change, even
        // though a new game has replaced the table by the time the screen prints.
        Assert.Contains("Player 1 wins!", Run("Option2"));
        TableScript next = Find<TableScript>();
        Assert.NotSame(table, next);
        Assert.All(next.players, p => Assert.Equal(3, p.lives));
    }

    [Fact]
    public void SaveAndQuitWritesTheGameAndShowsContinue()
    {
        Load("MenuScene");
        // GameTest gives each test an empty temporary data folder, so no save exists and Continue
        // is hidden.
        Assert.Null(GameObject.Find("ContinueGame"));
        Run("NewGame");
        Run("SaveAndQuit");
        Assert.True(File.Exists(SavePath));
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("ContinueGame"));
    }

    [Fact]
    public void ContinueRestoresTheSavedGame()
    {
        TableScript table = NewTable(4, 3, 10, 12, 0, 1, 3, 5, 12, 0);
        Run("Option2");
        Run("SaveAndQuit");
        Run("ContinueGame");

        table = Find<TableScript>();
        Assert.Equal(new[] { 2, 3, 3, 3 }, table.players.Select(p => p.lives));
        Assert.Equal(new[] { 3, 5, 12, 0 }, table.players.Select(p => p.card.val));
        Assert.Equal(11, SceneManager.sceneObjects.Count(o => o.name == "Coin(Clone)"));
        Assert.Equal(3, table.dealer);
        Assert.Equal(44, table.deck.Count());
        Assert.Equal("Swap", Label("Option1"));

        // Values count from 0, so seat 1's 5 is a six and pays, and the king in seat 2 is passed
        // over.
        Assert.Contains("6's Pay", Run("Option2"));
        Assert.Equal(new[] { 2, 2, 3, 3 }, table.players.Select(p => p.lives));
    }

    [Fact]
    public void ContinueEndsTheTurnsAtTheDealerPastSeatsThatAreOut()
    {
        //Seat 1 is out: the player and seat 2 stay, then the dealer draws for its queen, not swaps it
        TableScript table = NewTable(4, 3, 0, 5, 1, 11);
        table.players[1].lives = 0;
        Run("SaveAndQuit");
        Run("ContinueGame");

        // The fifth card is 0, since NewTable fills unlisted values with 0; seat 2's 1, a two, is
        // then highest and pays, while seat 1 stays at 0 lives.
        Assert.Contains("2's Pay", Run("Option2"));
        Assert.Equal(new[] { 3, 0, 2, 3 }, Find<TableScript>().players.Select(p => p.lives));
    }

    [Fact]
    public void HowToPlayFillsTheScreenAndGoesBack()
    {
        Load("MenuScene");
        Run("HowToPlay");
        Assert.Equal(new Vector2(1920f, 1080f), GameObject.Find("ScrollView").GetComponent<RectTransform>().sizeDelta);
        Run("Back");
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
    }
}
