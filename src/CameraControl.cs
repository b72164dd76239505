/*
 * Follows the player with a smoothed lerp plus offset, but holds an axis still on any frame the
 * player is past one of the fixed boundary constants. Each frame TrackPlayer tests the bounds, and
 * BoundaryLock stores the camera's current coordinate for the crossed axis. One of three branches
 * then lerps toward the resulting destination, and the flags are cleared. Orthographic size eases
 * back to its start, or to the start minus 2 while B is held.
 */
using System.Collections;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    #region variables
    [Header("Variables for camLock on boundary")]
    const float YminBoundary = -10f;
    const float YmaxBoundary = 99999.99f;
    const float XminBoundary = -16f;
    const float XmaxBoundary = 99999.99f;
    const float orthographicSpeed = 2f;

    Player _player;
    public Vector2 offset;
    [Header("Variables for camShake")]
    public float _magnitude;
    public float _duration;
    [Tooltip("bools to control")]
    bool boundaryhit;
    bool Vboundaryhit;
    bool Hboundaryhit;
    float LockX;
    float LockY;
    public float camSpeed = 1f;
    float orthographicStart;
    float orthographicOffset;
    #endregion

    // Use this for initialization
    void Start()
    {
        Hboundaryhit = false;
        Vboundaryhit = false;
        // These values are never used as a lock, since LockX and LockY are only read in a frame
        // where BoundaryLock has just overwritten them.
        LockX = 999999f;
        LockY = 999999f;
        boundaryhit = false;
        _player = GameManager.instance.Player;
        orthographicStart = Camera.main.orthographicSize;
    }

    // Update is called once per frame
    void Update()
    {
        TrackPlayer();
        DebugTestOffset();
    }

    /// <summary>
    /// Shakes around the starting position at full strength for the first three quarters of the
    /// duration, then fades linearly, and restores that position at the end.
    /// </summary>
    IEnumerator CamShake(float duration, float magnitude)
    {
        float elapsed = 0f;

        Vector3 originalCamPos = Camera.main.transform.position;

        while (elapsed < duration)
        {

            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // At 87.5% complete, 4*0.875-3 = 0.5, so damper is 0.5; below 75% the clamp gives 0
            // and damper stays 1.
            float damper = 1f - Mathf.Clamp(4f * percentComplete - 3f, 0f, 1f);

            // Map value to -1f to 1f
            float x = Random.value * 2f - 1f;
            float y = Random.value * 2f - 1f;


            x *= magnitude * damper;
            y *= magnitude * damper;

            Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

            yield return null;
        }
        Camera.main.transform.position = originalCamPos;

    }
    /// <summary>
    /// Locking to the camera's own current coordinate makes the lerp target where the camera
    /// already is, so it stops on that axis until the player is back inside.
    /// </summary>
    void BoundaryLock(LockEdges side)
    {
        boundaryhit = true;
        switch (side)
        {
            case LockEdges.TOP:
                Vboundaryhit = true;
                LockY = this.transform.position.y;
                break;
            case LockEdges.DOWN:
                LockY = this.transform.position.y;
                Vboundaryhit = true;
                break;
            case LockEdges.LEFT:
                LockX = this.transform.position.x;
                Hboundaryhit = true;
                break;
            case LockEdges.RIGHT:
                LockX = this.transform.position.x;
                Hboundaryhit = true;
                break;
            default:
                break;
        }
    }
    enum LockEdges { TOP, DOWN, LEFT, RIGHT };
    void TrackPlayer()
    {
        if (_player.transform.position.x < XminBoundary)
        {
            BoundaryLock(LockEdges.LEFT);
        }
        else if (_player.transform.position.x > XmaxBoundary)
        {
            BoundaryLock(LockEdges.RIGHT);
        }
        if (_player.transform.position.y < YminBoundary)
        {
            BoundaryLock(LockEdges.DOWN);
        }
        else if (_player.transform.position.y > YmaxBoundary)
        {
            BoundaryLock(LockEdges.TOP);
        }
        #region camLock
        // When both axes are locked, the vertical branch runs and holds X at LockX too.
        if (!boundaryhit)
        {
            Vector3 destination = new Vector3(_player.transform.position.x + offset.x, _player.transform.position.y + offset.y, this.transform.position.z);
            // Each frame covers deltaTime times camSpeed of the remaining gap; at 60 fps with
            // camSpeed 1 that is about a sixtieth.
            this.transform.position = Vector3.Lerp(this.transform.position, destination, Time.deltaTime * camSpeed);
            CheckOrthographicOffset();
        }
        else if (boundaryhit && Vboundaryhit)
        {

            Vector3 destination = new Vector3(Hboundaryhit ? LockX : _player.transform.position.x + offset.x, LockY, this.transform.position.z);
            this.transform.position = Vector3.Lerp(this.transform.position, destination, Time.deltaTime * camSpeed);
            CheckOrthographicOffset();
        }
        else if (boundaryhit && Hboundaryhit)
        {

            Vector3 destination = new Vector3(LockX, _player.transform.position.y + offset.y, this.transform.position.z);
            this.transform.position = Vector3.Lerp(this.transform.position, destination, Time.deltaTime * camSpeed);
            CheckOrthographicOffset();
        }
        // Clearing the flags makes each lock last one frame, so the bounds are tested again on the
        // next call.
        Vboundaryhit = false;
        Hboundaryhit = false;
        boundaryhit = false;
        #endregion
    }

    void CheckOrthographicOffset()
    {
        DebugTestOffset();
        float ortho = Camera.main.orthographicSize;
        // Easing moves deltaTime times orthographicSpeed of the gap per frame toward the target
        // size.
        if (orthographicOffset != 0)
        {
            // Go to offset
            Camera.main.orthographicSize = Mathf.Lerp(ortho, orthographicStart + orthographicOffset, Time.deltaTime * orthographicSpeed);
        }
        else
        {
            if (ortho != orthographicStart)
            {
                Camera.main.orthographicSize = Mathf.Lerp(ortho, orthographicStart, Time.deltaTime * orthographicSpeed);
            }

        }
    }
    /// <summary>
    /// Called from Update and again from CheckOrthographicOffset; both calls in a frame set the
    /// same value.
    /// </summary>
    void DebugTestOffset()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            orthographicOffset = -2f;
        }
        if (Input.GetKeyUp(KeyCode.B))
        {
            orthographicOffset = 0;
        }
    }
}
