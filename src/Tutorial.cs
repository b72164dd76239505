/*
 * Runs one tutorial trigger zone. The first time the player enters, it plays a flash-and-banner
 * sequence. On each entry before completion, it pushes its header and progress to the quest UI and
 * becomes GameManager's CurrentTutorial. CheckAction counts matching actions. Once the count
 * reaches numOfTimes, it awards completionScore through ScoreManager and fades the quest text, and
 * the zone stays completed. Leaving the zone hides its text and clears the registration.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

	// Tutorial object from HUD Panel
	[Tooltip("Tutorial object from HUD Panel")]
	public GameObject tutorialText;

	public enum ActionChecks {COUNTER_DASH, DASH, GROUND_SLAM, JUMP, MOVEMENT, WALL_SLIDE};

	[Header("Tutorial Quest")]
	[Tooltip("A fancy header for the task")]
	public string taskHeader;

	[Tooltip("Task to complete")]
	public string task;
	private int counter = 0;

	// UI Objects to Show
	private GameObject newObjective;
	private GameObject newObjectiveTask;
	private GameObject newObjectiveSeperation;
	private GameObject newObjectiveFlash;
	private bool shownObjective = false;

	// Objective-related Variables
	[Tooltip("Action to execute to complete the tutorial")]
	public ActionChecks actionCheck;

	/// <summary>
	/// NOT_ACTIVATED until the player first enters, WAITING while unfinished, and ACTIVATED once
	/// completed; nothing leaves ACTIVATED.
	/// </summary>
	private enum ActivationState {NOT_ACTIVATED, ACTIVATED, WAITING};
	private ActivationState activationState = ActivationState.NOT_ACTIVATED;

	[Tooltip("Number of times the player must perform this action")]
	public int numOfTimes = 1;

	[Tooltip("Points awarded upon task completion")]
	public int completionScore = 100;

	void Start () {
		// Prepare the Objective Sprites
		newObjective = Resources.Load<GameObject> ("UI_NewObjective");
		newObjectiveTask = Resources.Load<GameObject> ("UI_NewObjectiveTask");
		newObjectiveSeperation = Resources.Load<GameObject> ("UI_ObjectiveSeperation");

		newObjectiveFlash = Resources.Load<GameObject> ("NewObjectiveFlash");
	}

	/// <summary>
	/// After completion the hint is forced off every frame, so re-entering shows it for at most a
	/// frame.
	/// </summary>
	void Update () {
		switch (activationState) {
		case ActivationState.ACTIVATED:
			tutorialText.SetActive (false);
			break;
		}
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.tag == "Player") {
			// The objective sequence plays only on the first entry, even if the player leaves and
			// returns.
			if (!shownObjective) {
				shownObjective = true;
				ShowNewObjective ();
			}

			if (tutorialText) {
				tutorialText.SetActive (true);
			}

			if (activationState != ActivationState.ACTIVATED) {
				GameManager.instance.SetQuestHeader(taskHeader);
				GameManager.instance.SetQuestText(task, counter, numOfTimes);
				activationState = ActivationState.WAITING;
			}
			// On exit this is cleared only if it still points here, so another zone entered since
			// keeps its registration.
			GameManager.instance.CurrentTutorial = this;
		}
	}

	void OnTriggerExit2D(Collider2D collision) {
		if (collision.tag == "Player") {
			tutorialText.SetActive(false);
			StartCoroutine(GameManager.instance.FadeQuestText(0.1f, false));
			if (GameManager.instance.CurrentTutorial == this) {
				GameManager.instance.CurrentTutorial = null;
			}
		}
	}

	/// <summary>
	/// Actions of other types are ignored. With numOfTimes 3, the third match completes the task
	/// and shows taskHeader with the awarded score; later calls do nothing.
	/// </summary>
	public void CheckAction (ActionChecks action) {
		if (activationState != ActivationState.ACTIVATED && action == actionCheck) {
			counter++;
			GameManager.instance.SetQuestText (task, counter, numOfTimes);

			if (counter >= numOfTimes) {
				activationState = ActivationState.ACTIVATED;
				GameManager.ScoreManager.IncreaseScore (completionScore, taskHeader);
				StartCoroutine(GameManager.instance.FadeQuestText(1f, true));
			}
		}
	}

	private void ShowNewObjective() {
		GameManager.CameraEffect.ToggleEffects (true);

		// The flash is placed at the camera's x and y with z 0, then parented to the camera so it
		// moves with it.
		Vector3 flashPos = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
		GameObject newObjFlash = GameManager.instance.Spawn (newObjectiveFlash, flashPos, 2f);
		newObjFlash.transform.parent = Camera.main.transform;

		StartCoroutine(DelayObjective(0.2f));
	}

	/// <summary>
	/// The separator appears first, the header 0.075 s later, and the upper-cased task after the
	/// given delay (0.2 s from ShowNewObjective). One second after that, the camera effects
	/// switched on in ShowNewObjective are turned off.
	/// </summary>
	IEnumerator DelayObjective(float delay) {
		// Seperation Line Goes First
		GameManager.instance.HUDSpawn(newObjectiveSeperation, 2.5f);

		yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(0.075f));

		GameManager.instance.HUDSpawn (newObjective, 2.5f);
		yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(delay));

		GameObject taskUI = GameManager.instance.HUDSpawn(newObjectiveTask, 2.5f);
		taskUI.GetComponent<Text>().text = taskHeader.ToUpper();

		yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(1f));

		GameManager.CameraEffect.ToggleEffects (false);
	}
}
