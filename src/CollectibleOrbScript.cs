using UnityEngine;

/// <summary>
/// Score orb that adds points and health on player contact, then destroys itself.
/// </summary>
public class CollectibleOrbScript : MonoBehaviour
{

    public AudioClip pickup;
    public int scoreToAdd = 10;
    // Use this for initialization
    void Start()
    {
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // Played at this point, not on this object's own source, which the Destroy below would
            // cut off.
            AudioSource.PlayClipAtPoint(pickup, transform.position);
            GameManager.instance.SpawnFeedback(GameManager.instance.CollectCollectibleFeedback, transform.position, 2f);
            ApplyBenefits();
            Destroy(this.gameObject);
        }
    }
    void ApplyBenefits()
    {
        // The score is passed to two systems and also added to player health.
        GameManager.instance.TallyScore(scoreToAdd, 1, false);
        GameManager.ScoreManager.IncreaseScore(scoreToAdd, null);
        GameManager.instance.Player.CurrentHealth += scoreToAdd;
    }
}
