/*
 * Trigger zone that, while anything on the player's layer is inside, gives the scene camera this
 * offset and speed through SetOffset and calls RevertOffset when it leaves.
 */
using UnityEngine;

public class CameraModifier : MonoBehaviour
{

    public Vector3 offsetOverride;
    public float offsetSpeed;

    private int playerLayer;
    // Use this for initialization
    void Start()
    {
        playerLayer = GameManager.instance.Player.gameObject.layer;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer == playerLayer)
        {
            GameManager.instance.SceneCam.SetOffset(offsetOverride, offsetSpeed);
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.layer == playerLayer)
        {
            GameManager.instance.SceneCam.RevertOffset();
        }
    }
}
