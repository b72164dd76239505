using UnityEngine;
using System.Collections.Generic;
using System.Linq;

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
			// One entry per collider, so a body with several colliders stays until its last one leaves.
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
		// Distinct pushes a body with several colliders only once per frame.
		foreach (Rigidbody2D rb in detectedObjects.Distinct()) {
			// Applied every frame in Update, so the total push depends on frame rate.
			rb.AddForce(new Vector2(propelStrength_X, propelStrength_Y));
		}
	}

}
