/*
 * While an object tagged Player stays in contact and is judged above the belt, pushes it along
 * world X by magnitude times direction per second.
 */
using UnityEngine;

public class ConveyerBeltScript : MonoBehaviour
{

    [Header("Variables for Push Propel")]
    public float direction;
    public float magnitude;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionStay2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // Judged by the player's position minus its scale y against the belt's position plus
            // its collider's local height.
            if (coll.gameObject.transform.position.y - coll.gameObject.transform.localScale.y > transform.position.y + GetComponent<BoxCollider2D>().size.y)
            {
                Vector3 movement = new Vector3(magnitude * direction, 0, 0);
                coll.gameObject.transform.Translate(movement * Time.deltaTime, Space.World);
            }
        }
    }
}
