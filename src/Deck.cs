using System;
using UnityEngine;

//Array of 52 cards
public class Deck
{
    //Index and array of cards
    Card[] cards;
    int index;

    public Deck()
    {
        cards = new Card[52];
        index = 0;

        //Pop the cards in
        for (int i = 0; i < 52; i++)
        {
            // Suit is i / 13 and value i % 13, so index 14 is suit 1, value 1.
            int suit = i / 13;
            int val = i % 13;
            cards[i] = new Card(suit, val);
        }
    }

    //Draw card by incrementing index
    public Card draw()
    {
        // Past 52 draws, index is out of range and this throws; check Count first.
        Card card = cards[index];
        // Drawn slots are nulled so a saved array shows which cards are gone.
        cards[index] = null;      
        index++;
        return card;
    }

    public void shuffle()
    {
        for (int i = 0; i < 52; i++)
        {
            //Swap i with a random index
            Card first = cards[i];
            // Each position swaps with an index from the rest of the deck, so every order is as likely.
            int swapIndex = UnityEngine.Random.Range(i, 52);
            Card second = cards[swapIndex];

            cards[i] = second;
            cards[swapIndex] = first;
        }
    }

    //Counting the deck is important, because new projectile card are drawn from it
    public int Count()
    {
        return 52 - index;
    }

    public Card GetCard(int val)
    {
        // The suit is random and the card is built fresh, not taken from the deck.
        return new Card(UnityEngine.Random.Range(0, 4), val);
    }

    //Need these two for serialization
    public Card[] GetCards()
    {
        return cards;
    }

    public void SetCards(Card[] cards)
    {
        this.cards = cards;
        this.index = 0;

        //Reset index to be at the first non-null card
        for (int i = 0; i < 52; i++)
        {
            Card card = cards[i];
            if (card == null)
            {
                this.index++;
            }
            else
            {
                return;
            }
        }
        
    }

}
