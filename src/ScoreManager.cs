using UnityEngine;
using System.Collections.Generic;

public class ScoreManager : MonoBehaviour {

	// Stunt Type Enumeration
	public enum StuntTypes { DASH, WALLDASHCOMBO, GROUNDSLAM, AIRTIME, SLIDE, BACKFLIP, NONE };
	Dictionary<StuntTypes, int> stuntScore = new Dictionary<StuntTypes, int>();
	StuntTypes currentStunt = StuntTypes.NONE;

	// Stunt Type Name Dictionary
	Dictionary<StuntTypes, string> stuntName = new Dictionary<StuntTypes, string>();

	// Combo Properties
	private const float comboDelay = 3f;
	[Header("Combo Properties")]
	private int comboCounter = 0;
	private float currentComboTime = 0f;
	private int scoreGathered = 0;
	private int currentStuntScore = 0;
	private bool requireTallyScore = false;

	// Use this for initialization
	void Start () {
		LinkScores ();
		LinkNames ();
	}

	// Update is called once per frame
	void Update () {
		// The timer only runs while a combo is open, so an idle player tallies nothing.
		if (comboCounter > 0) {
			CheckComboTime();
		}
	}

	// Links the score with the respective stunt type
	void LinkScores() {
		// Dictionary.Add throws on a duplicate key, so these must run once only. Start does this.
		stuntScore.Add (StuntTypes.DASH, GameManager.instance.actionScore.dashScore);
		stuntScore.Add (StuntTypes.WALLDASHCOMBO, GameManager.instance.actionScore.comboAreaScore);
		stuntScore.Add (StuntTypes.GROUNDSLAM, GameManager.instance.actionScore.groundSlamScore);
		stuntScore.Add (StuntTypes.AIRTIME, GameManager.instance.actionScore.airTimeScore);
		stuntScore.Add (StuntTypes.SLIDE, GameManager.instance.actionScore.slideScore);
		stuntScore.Add (StuntTypes.BACKFLIP, GameManager.instance.actionScore.counterDashScore);
	}

	// Links the names with the respective stunt type
	void LinkNames() {
		stuntName.Add (StuntTypes.DASH, "DASH");
		stuntName.Add (StuntTypes.WALLDASHCOMBO, "CRAZY COMBO");
		stuntName.Add (StuntTypes.GROUNDSLAM, "GROUND SLAM");
		stuntName.Add (StuntTypes.AIRTIME, "AIRBOURNE");
		stuntName.Add (StuntTypes.SLIDE, "WALL SLIDE");
		stuntName.Add (StuntTypes.BACKFLIP, "BACKFLIP");
	}

	/// <summary>
	/// Adds a fixed score to the current combo, optionally showing it with the given text
	/// </summary>
	/// <param name="scoreToAdd">Score to add.</param>
	public void IncreaseScore(int scoreToAdd, string textOverride = null) {
		scoreGathered += scoreToAdd;
		requireTallyScore = true;
		// Any scoring resets the combo timeout, extending the open combo.
		currentComboTime = 0f;

		if (comboCounter == 0) {
			comboCounter = 1;
		}
		
		GameManager.instance.SetComboText (scoreGathered, comboCounter);

		if (textOverride != null) {
			GameManager.instance.SetStuntText(textOverride, scoreToAdd, true, true);
		}
	}

	/// <summary>
	/// Method to call when the player finishes a stunt -- One Time Stunt Perform
	/// </summary>
	/// <param name="stunt">Stunt.</param>
	public void IncreaseScore(StuntTypes stunt) {
		// Throws for NONE, which has no score entry.
		int scoreToAdd = stuntScore [stunt];
		
		scoreGathered += scoreToAdd;
		requireTallyScore = true;
		currentComboTime = 0f;
		
		// Only the wall dash combo raises the multiplier count. Other stunts just open a combo at
		// 1.
		if (stunt == StuntTypes.WALLDASHCOMBO) {
			comboCounter++;
		} else if (comboCounter == 0) {
			comboCounter = 1;
		}

		// Track Current Stunt
		bool isNewStunt = false;

		// Repeating the same stunt keeps adding to its running score. A different stunt restarts
		// it and flags the text as new.
		if (currentStunt != stunt) {
			currentStunt = stunt;
			currentStuntScore = 0;	
			isNewStunt = true;
		}

		TrackStuntScore (scoreToAdd);
		GameManager.instance.SetComboText (scoreGathered, comboCounter);
		GameManager.instance.SetStuntText (stuntName [stunt], currentStuntScore, isNewStunt, true);
	}

	// Tracks the score of the current stunt
	void TrackStuntScore(int increaseTrackingScore) {
		currentStuntScore += increaseTrackingScore;
	}
	
	// Checks the time before the combo is done
	void CheckComboTime() {
		currentComboTime += Time.deltaTime;

		if (currentComboTime > comboDelay) {
			TallyAllScores();
		}
	}

	// Tally all the scores we have so far 
	public void TallyAllScores() {
		// Must run before ResetCombo, which clears the score and counter being reported.
		GameManager.instance.TallyScore (scoreGathered, comboCounter, true); 
		GameManager.RankingManager.UpdateHighestCombo (comboCounter);
		ResetCombo ();
	}

	// Reset the combo 
	void ResetCombo() {
		comboCounter = 0;
		scoreGathered = 0;
		currentStunt = StuntTypes.NONE;
		currentComboTime = 0f;
		requireTallyScore = false;
	}

	// Getters and Setters

	public int ScoreGathered {
		get { 
			return scoreGathered; 
		}
		set {
			scoreGathered = value;
		}
	}

	public bool RequireTallyScore {
		get {
			return requireTallyScore; 
		}
	}

}
