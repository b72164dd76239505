/*
 * Combo zone that fires while armed when the player's layer enters. It scores a wall-dash combo,
 * briefly shakes the camera and slows time, restarts its particles and plays its sound. Leaving
 * disarms it permanently and stops the particles.
 */
using UnityEngine;

public class ComboArea : MonoBehaviour
{
    int playerLayer;
    ParticleSystem particle;
    bool canCombo = true;
    // Use this for initialization
    void Start()
    {
        playerLayer = GameManager.instance.Player.gameObject.layer;
        particle = GetComponent<ParticleSystem>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (canCombo && col.gameObject.layer == playerLayer)
        {
            GameManager.ScoreManager.IncreaseScore(ScoreManager.StuntTypes.WALLDASHCOMBO);
            StartCoroutine(GameManager.instance.SceneCam.ShakeUnscaledTime(.2f, .075f));
            StartCoroutine(GameManager.instance.TemporarySlowTime(.5f, .5f));
            // Stopping first makes Play restart the effect from the beginning even if it is still
            // running.
            particle.Stop();
            particle.Play();
            if (GetComponent<AudioSource>())
            {
                GetComponent<AudioSource>().Play();

            }

            // The AudioSource is removed after one second; the null check above then skips the
            // sound.
            Destroy(GetComponent<AudioSource>(), 1f);
        }

    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.layer == playerLayer)
        {
            CanCombo = false;
        }
    }

    bool CanCombo
    {
        set
        {
            canCombo = value;
            if (!canCombo)
                particle.Stop();
        }
    }
}
