using System;
using UnityEngine;


//Any member of the deck can be one of these
public class CardScript : MonoBehaviour
{
    public Card card;

    //The sprite to display
    public Sprite cardSprite;

    //Card back
    public Sprite backSprite;

    //True if showing face of the card
    public bool isFlipped = false;

    //Flip related
    public bool isFlipping = false;
    private float flipStartTime;
    private bool halfWay = false;
    

    //Move related
    //How long it takes to make a movement
    public float movementTime = 0.6f;
    private bool isMoving = false;
    private float movementStartTime;

    //Start of movement
    private Vector2 startPosition;

    //End of movement
    private Vector2 endPosition;

    //End rotation
    private Quaternion endRotation;

    private Vector3 endScale;


    //How long it takes to flip a card
    private float flipTime = 0.2f;

   
    // Start is called before the first frame update
    void Start()
    {      
        startPosition = transform.position;
        endPosition = transform.position;
        endRotation = transform.rotation;
        // The sprite present at start is taken as the card back, so the prefab must begin face
        // down.
        backSprite = GetComponent<SpriteRenderer>().sprite;

    }

    void FixedUpdate()
    {
        //Handle card move
        if (isMoving)
        { 
            //Time of movement per seconds
            float finishPercentage = (Time.time - movementStartTime) / movementTime;
            // Lerp clamps at 1, so once the time is up the position sits exactly on endPosition.
            transform.position = Vector2.Lerp(startPosition, endPosition, finishPercentage);
            // Lerps from the current rotation rather than a saved start, so the turn eases and
            // ends up at endRotation.
            transform.rotation = Quaternion.Lerp(transform.rotation, endRotation, finishPercentage);

            //Stop movement
            if (VectorsEqual(transform.position, endPosition) && finishPercentage >= 1f)
            {
                isMoving = false;
            }
        }

        if(isFlipping)
        {
            float curTime = Time.time - flipStartTime;

            //The amount to scale by
            float scaleVal = (Time.fixedDeltaTime / flipTime) * 2f;

            //Shrink it
            if (curTime < (flipTime / 2))
            {
                // Each fixed step takes scaleVal off x, so over flipTime / 2 the x scale falls by
                // about 1 and the card is edge-on when it starts to grow again.
                transform.localScale += new Vector3(-scaleVal, 0f, 0f);      
            }
            //Grow again
            else if(curTime < flipTime)
            {
                transform.localScale += new Vector3(scaleVal, 0f, 0f);

                //Halfway, switch out the sprite
                if (!halfWay)
                {
                    // isFlipped was already toggled in Flip, so the sprite chosen here is the side
                    // the card is turning to.
                    GetComponent<SpriteRenderer>().sprite = isFlipped ? cardSprite : backSprite;
                    halfWay = true;
                }      
            }
            //Finish flipping
            else
            {
                isFlipping = false;
                // Snaps back to unit scale to clear the drift from stepping by fixedDeltaTime; any
                // other scale set on the card is lost after a flip.
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }

    }


    public void MoveTo(float moveTime, Vector2 newPosition, float newAngle)
    {
        //How long the next move should take
        movementTime = moveTime;
        movementStartTime = Time.time;

        //Set new position
        startPosition = transform.position;
        endPosition = newPosition;
        endRotation = Quaternion.Euler(new Vector3(0f, 0f, newAngle));

        isMoving = true;
    }

    public void Flip()
    {
        //Begin the flipping
        flipStartTime = Time.time;
        isFlipping = true;
        halfWay = false;
        // Toggling again mid-flip restarts the animation from the current scale while the sprite
        // swap is reset.
        isFlipped = !isFlipped;
    }

    public void SetCard(Card card)
    {
        String path = card.getPath();
        this.card = card;
        // If the path loads no sprite, cardSprite keeps the previous face while card changes.
        Sprite[] sprites = Resources.LoadAll<Sprite>(path);
        if (sprites.Length > 0)
        {
            cardSprite = sprites[0];
        }
    }


    private void MoveCardToRandomPoint()
    {
        //Move the object randomly around in camera bounds
        //Find out size of camera
        Camera c = Camera.main;
        float height = 2f * c.orthographicSize;
        float width = height * c.aspect;

        Vector2 randomPos = new Vector2(UnityEngine.Random.Range(-width / 2, width / 2),
            UnityEngine.Random.Range(-height / 2, height / 2));

        // The int overload is used, so the angle is a whole number from 0 to 359.
        float randRotation = UnityEngine.Random.Range(0, 360);

        //Move the card to the random point
        MoveTo(0.6f, randomPos, randRotation);
    }

    private bool VectorsEqual(Vector2 vec1, Vector2 vec2)
    {
        float error = 0.05f;

        float diffX = Mathf.Abs(vec1.x - vec2.x);
        float diffY = Mathf.Abs(vec1.y - vec2.y);

        return diffX < error && diffY < error;
    }
}
