/*
 * Runs the title menu. Start hides the credits page and caches the AudioSource. Each frame, Jump
 * plays a click and loads scene 2 unless the credits are open; Cancel closes them. The button
 * methods open or close the credits and play click or hover sounds.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour {

	private GameObject creditsPage;
	private bool isCreditsShown;

	public AudioClip click;
	public AudioClip hover;

	private AudioSource menuAudio;

	public void Start () {
		// GameObject.Find locates only active objects, so "Credits" must be active when the scene
		// starts.
		creditsPage = GameObject.Find("Credits");
		creditsPage.SetActive (false);
		isCreditsShown = false;

		menuAudio = GetComponent<AudioSource> ();
	}

	private void Update() {
		// Detects the 'Jump' button to enter the game.
		if (Input.GetButtonDown ("Jump") && !isCreditsShown) {
			menuAudio.PlayOneShot(click);

			Application.LoadLevel (2);
		}

		// Detects the 'Cancel' button to exit the credits page.
		if (isCreditsShown && Input.GetButtonDown ("Cancel")) {
			menuAudio.PlayOneShot(click);
			
			creditsPage.SetActive (false);
			isCreditsShown = false;
		}
	
	}

	public void ShowCreditsPage() {
		menuAudio.PlayOneShot(click);

		creditsPage.SetActive (true);
		isCreditsShown = true;
	}

	public void HideCreditsPage() {
		menuAudio.PlayOneShot(click);

		creditsPage.SetActive (false);
		isCreditsShown = false;
	}

	public void PlayButtonHoverSound() {
		menuAudio.PlayOneShot (hover);
	}
}
