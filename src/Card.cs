using System;

//One playing card, saved with the game
[Serializable]
public class Card
{
    //0 hearts, 1 diamonds, 2 spades, 3 clubs
    public int suit;

    //0 is the ace up to 12, the king
    public int val;

    public Card(int suit, int val)
    {
        this.suit = suit;
        this.val = val;
    }

    //Path of the face sprite in Resources, e.g. Images/Cards/12c
    public String getPath()
    {
        return "Images/Cards/" + val.ToString() + "hdsc"[suit];
    }
}
