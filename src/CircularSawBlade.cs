/*
 * Moves a saw blade back and forth between the start and target points of the CircularSawBladePath
 * on its parent, pausing one second at each end before reversing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Serialization;

public class CircularSawBlade : MonoBehaviour
{
    [Tooltip("Whether this gear is movable")]
    public bool isMoving;
    private CircularSawBladePath path;
    public float moveSpeed = 3f;
    private bool moveToTarget = true;
    // Use this for initialization
    void Start()
    {
        if (isMoving)
        {
            path = transform.parent.GetComponent<CircularSawBladePath>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isMoving)
        {
            // moveToTarget starts true, so the first leg heads for the target from wherever the
            // blade was placed.
            Move(transform.position, moveToTarget ? path.targetLocation : path.startLocation);
        }
    }
    void Move(Vector2 currentPos, Vector2 endPos)
    {
        transform.position = Vector2.MoveTowards(currentPos, endPos, Time.deltaTime * moveSpeed);
        // Distance is measured from the position before this step, so arrival registers the frame
        // after reaching the point. Clearing isMoving also stops Update from moving the blade
        // during the pause.
        if (Mathf.Approximately(Vector2.Distance(currentPos, endPos), 0f))
        {
            isMoving = false;
            StartCoroutine(RevertMovement(1f));
        }

    }
    IEnumerator RevertMovement(float delay)
    {
        yield return new WaitForSeconds(delay);
        moveToTarget = !moveToTarget;
        isMoving = true;
    }
}
