/*
 * Crate that holds its animation frozen until Break runs, then plays the break animation, sound
 * and feedback. Update destroys it once that animation has played through. An optional collectible
 * is spawned in Start as a child with its colliders off. When the crate goes, the collectible is
 * handed to the crate's parent, its colliders come back on and it gets a spin.
 */
using UnityEngine;

public class BreakableObject : MonoBehaviour
{
    private Animator anim;
    private bool isBreaking;
    public bool withCollectible;
    private GameObject collectible;
    private Rigidbody2D collectRigidbody;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        // Speed zero keeps the animator on its first frame until Break sets it back to 1.
        anim.speed = 0;
        if (withCollectible)
        {
            SpawnCollectible();
            collectRigidbody = collectible.GetComponent<Rigidbody2D>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isBreaking)
        {
            // normalizedTime reaches 1 when one full play of the current layer-0 state has
            // finished.
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                isBreaking = false;
                if (collectible)
                {
                    EnableCollisions();
                }
                Destroy(this.gameObject);
            }
        }
    }

    public void Break()
    {
        isBreaking = true;
        anim.speed = 1;
        anim.Play("Breakable");
        GetComponent<AudioSource>().Play();
        GameManager.instance.SpawnFeedback(GameManager.instance.DashChangeFeedback, transform.position, 3f);
    }

    void SpawnCollectible()
    {
        collectible = Instantiate(GameManager.instance.CrateCollectible, transform.position, Quaternion.identity);
        collectible.transform.parent = transform;
        collectible.GetComponent<CircleCollider2D>().enabled = false;
        collectible.GetComponent<BoxCollider2D>().enabled = false;
    }

    void EnableCollisions()
    {
        // Moving the collectible out from under the crate keeps it from being destroyed along with
        // the crate on the next line.
        collectible.transform.parent = transform.parent;
        collectible.GetComponent<CircleCollider2D>().enabled = true;
        collectible.GetComponent<BoxCollider2D>().enabled = true;
        collectRigidbody.isKinematic = false;
        collectRigidbody.AddTorque(20f);
    }
}
