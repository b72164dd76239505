using UnityEngine;
using System.Collections.Generic;

public class SteamPropellerScript : MonoBehaviour {

	// Variables for Steam Propel
	[Header("Variables for Steam Propel")]
	public float propelStrength_X;
	public float propelStrength_Y;

	// We need a Layermask to detect which layers to propel
	[Tooltip("Layers that the propeller can detect")]
	public LayerMask layersToDetect;

	List<Rigidbody2D> detectedObjects = new List<Rigidbody2D>();

	void Start () {

	}

	void Update () {
		if (detectedObjects.Count > 0) {
			AddPropulsionForce();
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		// True only when the collider's layer bit is set in the mask.
		if (layersToDetect == (layersToDetect | (1 << col.gameObject.layer))) {
			// Skipping duplicates stops an object with several colliders from being pushed more
			// than once per frame.
			if (!detectedObjects.Contains(col.gameObject.GetComponent<Rigidbody2D>()))
				detectedObjects.Add (col.gameObject.GetComponent<Rigidbody2D>());
		}
	}

	void OnTriggerExit2D(Collider2D col) {
		if (layersToDetect == (layersToDetect | (1 << col.gameObject.layer))) {
			detectedObjects.Remove (col.gameObject.GetComponent<Rigidbody2D>());
		}
	}

	void AddPropulsionForce() {
		// Apply the steam propulsion to all the objects
		foreach (Rigidbody2D rb in detectedObjects) {
			// Applied every frame in Update, so the total push depends on frame rate.
			rb.AddForce(new Vector2(propelStrength_X, propelStrength_Y));
		}
	}

}
