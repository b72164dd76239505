/*
 * Runs once in Start. It takes the midpoints of the left, right, bottom and top edges of the
 * BoxCollider2D bounds. Based on startPoint, it picks an opposite pair of these as start and
 * target, so a blade crosses the box through its center either horizontally or vertically.
 */
using UnityEngine;

public class CircularSawBladePath : MonoBehaviour
{
    private Vector2 botLeft;
    private Vector2 topRight;
    public Vector3 boundsCenter;
    public Vector2 startLocation;
    public Vector2 targetLocation;
    private Vector2 leftBound;
    private Vector2 rightBound;
    private Vector2 topBound;
    private Vector2 bottomBound;

    public enum StartPoints { LEFT, RIGHT, TOP, BOTTOM }
    public StartPoints startPoint;

    // Use this for initialization
    void Start()
    {
        Bounds bounds = GetComponent<BoxCollider2D>().bounds;
        boundsCenter = bounds.center;
        Vector3 extents = bounds.extents;

        botLeft = boundsCenter - extents;
        topRight = boundsCenter + extents;

        // Right bound
        rightBound = new Vector2(topRight.x, boundsCenter.y);

        // Left bound
        leftBound = new Vector2(rightBound.x - bounds.size.x, rightBound.y);

        // bottom bound
        bottomBound = new Vector2(boundsCenter.x, botLeft.y);

        // top bound
        topBound = new Vector2(boundsCenter.x, bottomBound.y + bounds.size.y);

        SetPoint();
    }
    void SetPoint()
    {
        switch (startPoint)
        {
            case StartPoints.LEFT:
                startLocation = leftBound;
                targetLocation = rightBound;
                break;
            case StartPoints.RIGHT:
                startLocation = rightBound;
                targetLocation = leftBound;
                break;
            case StartPoints.TOP:
                startLocation = topBound;
                targetLocation = bottomBound;
                break;
            case StartPoints.BOTTOM:
                startLocation = bottomBound;
                targetLocation = topBound;
                break;
            default:
                break;
        }
    }
}
