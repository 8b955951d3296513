/*
 * Checks Deck on its own: a new deck holds 52 cards ordered by suit, then value, draws from the
 * front and counts only undrawn cards; shuffle reorders the same 52; and SetCards given a partly
 * drawn deck's cards resumes at its first undrawn card.
 */
using System.Linq;
using Xunit;

//The engine stand-in is static state
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DeckTests
{
    [Fact]
    public void DrawsInOrderAndCounts()
    {
        Deck deck = new Deck();
        Assert.Equal(52, deck.Count());
        Card first = deck.draw();
        Card second = deck.draw();
        Assert.Equal((0, 0), (first.suit, first.val));
        Assert.Equal((0, 1), (second.suit, second.val));
        Assert.Equal(50, deck.Count());
        for (int i = 2; i < 14; i++)
        {
            deck.draw();
        }
        // Index 14 is suit 1, value 1
        Card fifteenth = deck.draw();
        Assert.Equal((1, 1), (fifteenth.suit, fifteenth.val));
    }

    [Fact]
    public void ShuffleKeepsTheSame52Cards()
    {
        Deck deck = new Deck();
        deck.shuffle();
        // With each card coded as suit * 13 + val, the sorted codes equal 0..51 only if none was
        // lost or repeated; the second check fails only on an unchanged order.
        var cards = deck.GetCards().Select(c => c.suit * 13 + c.val).ToList();
        Assert.Equal(Enumerable.Range(0, 52), cards.OrderBy(c => c));
        Assert.NotEqual(Enumerable.Range(0, 52), cards);
    }

    [Fact]
    public void SetCardsStartsAtTheFirstCardNotYetDrawn()
    {
        Deck saved = new Deck();
        saved.shuffle();
        for (int i = 0; i < 3; i++)
        {
            saved.draw();
        }
        Card next = saved.GetCards()[3];

        Deck loaded = new Deck();
        loaded.SetCards(saved.GetCards());
        Assert.Equal(49, loaded.Count());
        Assert.Same(next, loaded.draw());
    }
}
