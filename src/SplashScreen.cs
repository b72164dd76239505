using UnityEngine;

public class SplashScreen : MonoBehaviour {

	float _currentAnimTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Calculates Animation Time
		_currentAnimTime = (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime) * 10; // Scale the normalized animation time of the current state to a period of 10

		// Input is accepted only between 70% and 90% of the animation. Pressing a key jumps to 90%
		// to skip ahead.
		if (_currentAnimTime >= 7.0f && _currentAnimTime < 9.0f) {
			if (Input.anyKeyDown || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2)) {
				GetComponent<Animator>().Play ("Fade Animation", 0, 0.9f);
			}
		} 

		// normalizedTime keeps growing past 1 on looping states, so this fires once the first pass
		// completes.
		if (_currentAnimTime >= 10.0f) { // Once the animation has finished, go to scene 1
			Application.LoadLevel (1);
		}
	}

}
