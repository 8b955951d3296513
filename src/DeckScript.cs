/*
 * Glides the object toward a target set by MoveTo, recomputing position each fixed step from the
 * recorded start and start time, so a move lasts movementTime seconds.
 */
using UnityEngine;

public class DeckScript : MonoBehaviour
{
    private float startTime;
    private Vector2 startPosition;
    private Vector2 endPosition;
    private Quaternion endRotation;

    //Card follows a path each frame
    public static float movementTime = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        startPosition = transform.position;
        endPosition = transform.position;
        endRotation = transform.rotation;       
    }

    void FixedUpdate()
    {
        //Time of movement per seconds
        float finishPercentage = (Time.time - startTime) / movementTime;
        transform.position = Vector2.Lerp(startPosition, endPosition, finishPercentage);
        // Rotation lerps from the current rotation rather than the start, so it closes in faster
        // than position; Lerp clamps past 1, holding the final pose.
        transform.rotation = Quaternion.Lerp(transform.rotation, endRotation, finishPercentage);
    }


    public void MoveTo(Vector2 newPosition, float newAngle)
    {
        startTime = Time.time;
        startPosition = transform.position;
        endPosition = newPosition;
        endRotation = Quaternion.Euler(new Vector3(0f, 0f, newAngle));
    }
     
}
