/*
 * Checkpoint that activates once, when an object tagged Player enters. It stores a respawn point
 * 0.9 units above itself and marks itself as the player's respawn checkpoint. It also plays its
 * sound, swaps its sprite and spawns feedback. Respawn moves the given transform and plays the
 * child particle.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
    public Sprite newSprite;
    private ParticleSystem respawnParticle;
    private bool hasSet;
    // Use this for initialization
    void Start()
    {
        respawnParticle = GetComponentInChildren<ParticleSystem>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!hasSet && collision.tag == "Player")
        {
            SetPlayerPosition();
            GetComponent<AudioSource>().Play();
            GetComponent<SpriteRenderer>().sprite = newSprite;
        }
    }

    void SetPlayerPosition()
    {
        hasSet = true;
        // Respawn pos
        GameManager.instance.Player.RespawnPos = new Vector2(transform.position.x, transform.position.y + .9f);
        GameManager.instance.Player.RespawnCheckpoint = this;
        GameManager.instance.SpawnFeedback(GameManager.instance.ActivateCheckpointFeedback, transform.position, 3f);

    }

    public void Respawn(Transform player, Vector3 spawnPos)
    {
        player.position = spawnPos;
        // The false argument plays only this particle system, not its children.
        respawnParticle.Play(false);
    }
}
