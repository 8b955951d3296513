using System;
using UnityEngine;

public class Player
{
    //Numer of lives a player has
    public int lives = 3;

    //If lives == 0, isOut is true(and the player can no longer play)
    public bool isOut = false;

    //Locations of the player's coins
    public Vector2[] coinPositions;

    //The GameObjects for the coins
    public GameObject[] coins = new GameObject[3];

    //Index of player, index reflects on turn order
    //0 -> players[0] goes first, 1 -> players[1] next, 
    //and then back around. Players are also ordered clockwise around the table
    public int index;

    //Location of player on the table
    public Vector2 position;

    //Player is drawn towards this spot when they draw a card 
    public Vector2 deckSlot;

    //Each player has two locations for cards
    //Bubble is empty by default
    public GameObject bubble;

    //Play extra card in this one
    public GameObject addOn;

    //Location of the bubble
    public Vector2 bubblePosition;

    //Degrees of rotation of player around a circle defined by the T's size
    //(has equal distance to the (0, 0) point)
    public float rotation;
    public Card card;

    //The current Card
    public GameObject cardSprite;
    public int previousCardValue = -1;
    public bool hasKing = false;

    public Player(Vector2 position, float rotation, int index)
    {
        this.index = index;
        this.position = position;
        this.rotation = rotation;

        Vector2 coinPos;

        //If top or bottom, the y value gets contstant
        bool yConstant = true;
        // The cast truncates, so only exact whole-degree seats hit the cases; anything that is not
        // 0, 180 or -90 falls to the default layout.
        int degrees = (int)rotation;

        //Offset things will be placed at
        float tableSlotOffset = 0.6f;
        float coinOffset = 0.8f;
        float deckOffset = 0.28f;
        float bubbleOffset = 3.25f;

        switch (degrees)
        {
            case 0:
                // Bottom seat: the coins sit above the card and the deck slot to its right.
                coinPos = new Vector2(position.x, position.y + TableScript.cardSize.y / 2 + tableSlotOffset);
                deckSlot = new Vector2(position.x + TableScript.cardSize.x + deckOffset, position.y);
                yConstant = false;

                bubblePosition = new Vector2(position.x, position.y + TableScript.cardSize.y / 2 + bubbleOffset);
                break;

            case 180:
                coinPos = new Vector2(position.x, position.y - TableScript.cardSize.y / 2 - tableSlotOffset);

                //Cards on the left of the screen (top and bottom) need to be inverted
                if (position.x <= 0.01f)
                {
                    deckSlot = new Vector2(position.x - TableScript.cardSize.x - deckOffset, position.y);
                }
                else
                {
                    deckSlot = new Vector2(position.x + TableScript.cardSize.x + deckOffset, position.y);
                }
                yConstant = false;

                bubblePosition = new Vector2(position.x, position.y - TableScript.cardSize.y / 2 - bubbleOffset);
                break;

            // The side seats lay out along x and use cardSize.y for the offset, since the card is
            // turned.
            case -90:
                coinPos = new Vector2(position.x + TableScript.cardSize.y / 2 + tableSlotOffset, position.y);
                deckSlot = new Vector2(position.x, position.y - TableScript.cardSize.x - deckOffset);
                bubblePosition = new Vector2(position.x + TableScript.cardSize.y / 2 + bubbleOffset, position.y);
                break;

            default:
                coinPos = new Vector2(position.x - TableScript.cardSize.y / 2 - tableSlotOffset, position.y);
                deckSlot = new Vector2(position.x, position.y - TableScript.cardSize.x - deckOffset);

                bubblePosition = new Vector2(position.x - TableScript.cardSize.y / 2 - bubbleOffset, position.y);
                break;
        }


        //Set the two coin positions based on the orientation of the player
        //as well as save the card position
        if (yConstant)
        {
            coinPositions = new Vector2[] { new Vector2(coinPos.x, coinPos.y + coinOffset), coinPos,
            new Vector2(coinPos.x, coinPos.y - coinOffset)};
        }
        else
        {
            coinPositions = new Vector2[] { new Vector2(coinPos.x - coinOffset, coinPos.y), coinPos,
            new Vector2(coinPos.x + coinOffset, coinPos.y)};
        }



        //Bubble only gets initialized in constructor
        bubble = new GameObject();

        //Create a bubble sprite
        SpriteRenderer renderer = bubble.AddComponent<SpriteRenderer>();
        // 1000 keeps the bubble above cards; the addOn uses 1005 to draw inside it.
        renderer.sortingOrder = 1000;

        bubble.transform.position = bubblePosition;
        bubble.transform.eulerAngles = new Vector3(0f, 0f, rotation);
        bubble.SetActive(false);

        //Load the sprite from resources into the bubble 
        Sprite[] bubbleSprite = Resources.LoadAll<Sprite>("Images/bubble");
        if (bubbleSprite.Length > 0)
        {
            renderer.sprite = bubbleSprite[0];
        }
    }

    //Reset everything except for position, index, and lives
    public void Reset()
    {
        previousCardValue = -1;
        // The scene objects are only let go of here, not destroyed.
        this.card = null;
        this.cardSprite = null;
        this.addOn = null;
        this.hasKing = false;
    }


    public void setCard(Card card, GameObject cardSprite)
    {
        //A player's card gets more complicated, that's why this
        //GameObject thing is necessary
        this.card = card;
        this.cardSprite = cardSprite;

        // Value 12 is treated as the king.
        hasKing = (card.val == 12);
    }

    public void AddOn(String path)
    {
        //The bubble is explicitly called addOn
        Sprite[] sprites = Resources.LoadAll<Sprite>("Images/" + path);
        if(sprites.Length > 0)
        {
            // Each call makes a new addOn; any earlier one stays under the bubble.
            addOn = new GameObject();
            SpriteRenderer renderer = addOn.AddComponent<SpriteRenderer>();
            renderer.sprite = sprites[0];

            //Make sure it renders on top of the other objects
            renderer.sortingOrder = 1005;

            //Add the addOn to the bubble so they move together
            addOn.transform.parent = bubble.transform;

            //Find proper offset for the addOn to make it appear inside the bubble
            Vector3 offset = GetOffset();
            // The offset is in world space and points toward the table centre for this seat's
            // rotation.
            addOn.transform.position = bubble.transform.position + offset;

            bubble.SetActive(true);
        }
    }


    /// <summary>
    /// Must stay in step with the cases in the constructor; 180 lands in the default.
    /// </summary>
    private Vector3 GetOffset()
    {
        //Vertical/Horizontal/Inverted would have different offset, so need to check all three cases
        int degrees = (int)rotation;
        float offset = 0.5f;

        switch(degrees)
        {
            //Horizontal
            case 0:
                return new Vector3(0f, offset, 0f);

            //Inverted
            case -90:
                return new Vector3(offset, 0f, 0f);

            //Vertical
            case 90:
                return new Vector3(-offset, 0f, 0f);

            //Inverted
            default:
                return new Vector3(0f, -offset, 0f);
        }
    }


}
