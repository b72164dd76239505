using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Follows the player inside level bounds, zooms during dashes and shakes the camera.
/// </summary>
public class CameraBehaviour : MonoBehaviour
{
    float startingOrtho;
    bool _changeZoom;
    bool _isZooming;
    bool _isShaking;

    #region cameraOffset
    [Header("Camera offset")]
    public Vector3 cameraOffset;

    Vector3 startingOffset;
    #endregion

    #region Variables

    [Header("Level Reference")]
    public SpriteRenderer level;
    [Tooltip("Do you want to set the camera boundaries yourself?")]
    public bool setValues;
    [SerializeField]
    float _leftBound;
    [SerializeField]
    float _rightBound;
    [SerializeField]
    float _bottomBound;
    [SerializeField]
    float _topBound;
    [Header("Camera speed")]
    public float damping = 5f;
    float startDamping;

    float _shakeAmount;

    #endregion

    [Header("Dash Zooming")]
    public float dashZoomSize = 15f;
    public float dashInitialiseSpeed = 50f;
    public float dashInitialiseOutSpeed = 25f;
    public bool changeZoomOnDash = true;

    // Use this for initialization
    void Start()
    {
        startingOrtho = Camera.main.orthographicSize;
        startingOffset = cameraOffset;
        startDamping = damping;

        // Current level min and max values are position +- extents
        if (!setValues)
        {
            // Bounds are shrunk by the camera's half-size so the view edge never passes the level
            // edge, e.g. level center 0, extents 50, half-width 10 gives x from -40 to 40.
            _leftBound = level.transform.position.x - level.bounds.extents.x + GameManager.instance.WidthOrtho;
            _rightBound = level.transform.position.x + level.bounds.extents.x - GameManager.instance.WidthOrtho;
            _bottomBound = level.transform.position.y - level.bounds.extents.y + startingOrtho;
            _topBound = level.transform.position.y + level.bounds.extents.y - startingOrtho;
        }
    }

    void Update()
    {
        // Dash zoom, allows camera to zoom in on dash
        if (changeZoomOnDash && _isZooming)
        {
            // Zooms in while _changeZoom is true and back out when false, until ChangeZoom clears
            // _isZooming.
            ChangeZoom(_changeZoom);
        }
    }

    void LateUpdate()
    {
        // Ensures only when player is alive, camera will follow
        if (GameManager.instance.Player)
        {
            var destination = GameManager.instance.Player.transform.position;

            // Bounds are shifted by the offset so the final position (destination + offset) stays
            // within them.
            destination.x = Mathf.Clamp(GameManager.instance.Player.transform.position.x, _leftBound - cameraOffset.x, _rightBound - cameraOffset.x);
            destination.y = Mathf.Clamp(GameManager.instance.Player.transform.position.y, _bottomBound - cameraOffset.y, _topBound - cameraOffset.y);
            destination.z = transform.position.z;   // Keeping the camera's z

            // LERP camera transform position from current position to player position
            transform.position = Vector3.Lerp(transform.position, destination + cameraOffset, Time.deltaTime * damping);

        }
    }
    #region Camera zoom logic
    void ChangeZoom(bool zoomIn = true)
    {
        // Snap threshold: Lerp never exactly reaches the target, so within 0.2 units the size is
        // set directly.
        float snapDistance = .2f;
        float zoomTo = zoomIn ? dashZoomSize : startingOrtho;
        // Unscaled time keeps the zoom running during slow motion.
        Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, zoomTo, Time.unscaledDeltaTime * (zoomIn ? dashInitialiseSpeed : dashInitialiseOutSpeed));


        if (zoomIn)
        {
            // Stop zooming in, once Dash Zoom Size is reached
            if ((zoomTo - Camera.main.orthographicSize) < snapDistance)
            {
                Camera.main.orthographicSize = zoomTo;
                _isZooming = false;
            }
        }
        else
        {
            // Stop zooming out, once starting size is reached
            if ((Camera.main.orthographicSize - zoomTo) < snapDistance)
            {
                Camera.main.orthographicSize = zoomTo;
                _isZooming = false;
            }

        }
    }

    /// <summary>
    /// Setting this starts a zoom toward dash size (true) or starting size (false).
    /// </summary>
    public bool ModifyZoom
    {
        set
        {
            _changeZoom = value;
            _isZooming = true;
        }
    }
    #endregion

    /// <param name="offset">Offset that will allow player to see.. X components offsets to left and right</param>
    /// <param name="offsetSpeed">Camera lerp lag speed</param>
    public void SetOffset(Vector3 offset, float offsetSpeed = 0)
    {
        cameraOffset = offset;
        // A speed of 0 keeps the current damping.
        if (offsetSpeed != 0)
            damping = offsetSpeed;
    }

    public void RevertOffset()
    {
        cameraOffset = startingOffset;
        damping = startDamping;
    }

    public void Shake(float amt, float length)
    {
        // Ignored while a shake is running, so overlapping shakes do not stack.
        if (!_isShaking)
        {
            _shakeAmount = amt;   // How much camera moves in each shake
            InvokeRepeating("BeginShake", 0, 0.01f);    // Calls BeginShake() repeatedly, (method to shake, delay, increments)
            Invoke("StopShake", length);    // DURATION of shake // Call StopShake() after delay supplied
        }
    }

    public IEnumerator ShakeUnscaledTime(float duration, float magnitude)
    {
        float elapsed = 0f;

        Vector3 originalCamPos = Camera.main.transform.position;

        while (elapsed < duration)
        {
            elapsed += Time.unscaledDeltaTime;

            float percentComplete = elapsed / duration;
            // Full strength for the first 75% of the duration, then fades linearly to 0, e.g. at
            // 87.5% damper is 0.5.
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

    void BeginShake() // Unity SendMessage
    {
        _isShaking = true;
        if (_shakeAmount > 0f)
        {
            Vector3 camPos = Camera.main.transform.position;

            float xOffset = Random.value * _shakeAmount * 2f - _shakeAmount;
            float yOffset = Random.value * _shakeAmount * 2f - _shakeAmount;

            camPos.x += xOffset;
            camPos.y += yOffset;
            // Z is forced to -10 so the camera stays in front of the 2D scene.
            camPos.z = -10f;
            Camera.main.transform.position = camPos;
        }
    }

    void StopShake()
    {
        CancelInvoke("BeginShake"); // then CancelInvoke() to cease BeginShake()
        _isShaking = false;
    }

}
