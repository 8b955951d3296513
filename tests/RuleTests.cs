using System.Linq;
using Xunit;

//The rules the jobs rest on
public class RuleTests : GameTest
{
    [Fact]
    public void TiesAllPayAndKingsPayNone()
    {
        TableScript table = NewTable(4, 3, 12, 12, 12, 12, 0, 4, 12, 4);
        Assert.Contains("None Pay!!", Run("Option2"));
        Assert.All(table.players, p => Assert.Equal(3, p.lives));

        Assert.Contains("5's Pay", Run("Option2"));
        Assert.Equal(new[] { 3, 2, 3, 2 }, table.players.Select(p => p.lives));
    }

    [Fact]
    public void StayingAfterASwapRaisesTheComputersThreshold()
    {
        //Seat 3 swaps its 9 for the player's 2; the player stays, so the dealer keeps its 7
        TableScript table = NewTable(4, 1, 2, 7, 0, 9, 3);
        Assert.Equal(9, table.players[0].card.val);
        Click("Option2");
        Assert.True(RunUntil(() => table.players[1].addOn != null, 10f));
        Assert.Equal("thumbsup", AddOn(table.players[1]));
        Assert.Equal(7, table.players[1].card.val);
    }

    [Fact]
    public void PlayersWhoAreOutAreSkipped()
    {
        //The dealer pays three rounds and is out; the deal, the turns and the deck pass it by
        TableScript table = NewTable(4, 3, 0, 0, 0, 5, 0, 0, 0, 5, 0, 0, 0, 5, 0, 8, 1);
        Run("Option2");
        Run("Option2");
        Run("Option2");

        Assert.True(table.players[3].isOut);
        Assert.Equal(0, table.dealer);
        AssertNear(table.players[0].deckSlot, table.deckPrefab.transform.position);
        Assert.Null(table.players[3].card);
        Assert.Equal("swap", AddOn(table.players[2]));
        Assert.Equal(8, table.players[0].card.val);
        Assert.Equal(1, table.players[2].card.val);
        Assert.Equal("Draw", Label("Option1"));
    }

    [Theory]
    [InlineData("0.19", 4)]
    [InlineData("0.2", 5)]
    [InlineData("0.99", 8)]
    [InlineData("1.0", 9)]
    public void SliderStepsAtTheirEdges(string value, int players)
    {
        Load("MenuScene");
        Assert.Contains("Players: " + players, Run("PlayersSlider " + value));
        Assert.Equal(players, PlayersSelect.numPlayers);
    }
}
