/*
 * Grades a finished level and shows the result on the end-game UI. Start first scales the public
 * thresholds by difficulty, then maps the overall ranks to sprites taken from
 * GameManager.ComboFeedback. ShowEndGameState adds a time bonus to GameManager.TotalScore. It
 * ranks the stunt score, the elapsed time and the overall total separately, then writes a
 * rich-text summary and the rank sprite. ScoreManager reports each finished combo through
 * UpdateHighestCombo, so the summary can show the best one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RankingManager : MonoBehaviour {

	/// <summary>
	/// Declared from best to worst; the value's ToString is what appears in the summary text.
	/// </summary>
	public enum Rankings {
		SS, S, A, B, C, D, E
	};
	public enum LevelDifficulty {
		EASY, MEDIUM, HARD
	};
	/// <summary>
	/// Only SS to C get a sprite, so a D or E overall rank leaves the score image as it was.
	/// </summary>
	private Dictionary<Rankings, Sprite> rankingImages = new Dictionary<Rankings, Sprite>();

	// Level Properties
	[Header("Level Properties")]
	public int level = 1;
	public LevelDifficulty difficulty = LevelDifficulty.MEDIUM;
	/// <summary>
	/// A stunt score at or above this ranks SS, and the lower bands are fractions of it.
	/// </summary>
	public int stuntThresholdMax = 1000000;
	/// <summary>
	/// Time in seconds at or below which the time rank is SS and the full bonus is paid.
	/// </summary>
	public int timeThresholdMin = 200;
	private const int timeBonusMultiplier = 1000;
	private int highestCombo = 0;

	/// <summary>
	/// The thresholds must be scaled before anything reads them, and GameManager.instance must
	/// already exist for the sprite lookup.
	/// </summary>
	void Start () {
		SetThresholds();
		LinkRankingImage();
	}

	void Update () {
		// Pressing B builds the end screen from the current score and time, whenever it is
		// pressed.
		if (Input.GetKeyDown (KeyCode.B)) {
			ShowEndGameState();
		}
	}

	private void LinkRankingImage() {
		// ComboFeedback needs at least five entries; indices 4 down to 0 map to SS down to C.
		rankingImages.Add(Rankings.SS, GameManager.instance.ComboFeedback[4]);
		rankingImages.Add(Rankings.S, GameManager.instance.ComboFeedback[3]);
		rankingImages.Add(Rankings.A, GameManager.instance.ComboFeedback[2]);
		rankingImages.Add(Rankings.B, GameManager.instance.ComboFeedback[1]);
		rankingImages.Add(Rankings.C, GameManager.instance.ComboFeedback[0]);
	}

	/// <summary>
	/// Sets the thresholds for the rankings.
	/// </summary>
	private void SetThresholds() {
		// The fields are overwritten in place, so running this twice would compound the scaling.
		// Example: EASY turns 1000000 and 200 into 500000 and 280; HARD gives 1400000 and 100. The
		// cast truncates.
		if (difficulty != LevelDifficulty.MEDIUM) {
			float newStuntThreshold = stuntThresholdMax * (difficulty == LevelDifficulty.EASY ? 0.5f : 1.4f);
			stuntThresholdMax = (int) newStuntThreshold;
			float newTimeThreshold = timeThresholdMin * (difficulty == LevelDifficulty.EASY ? 1.4f : 0.5f);
			timeThresholdMin = (int) newTimeThreshold;
		}
	}

	/// <summary>
	/// Shows the end game state.
	/// </summary>
	public void ShowEndGameState() {
		// The bonus, the time rank and the printed time all read Time.timeSinceLevelLoad during
		// this one call.
		int timeBonus = CalculateTimeBonus ();
		int stuntScore = GameManager.instance.TotalScore;
		int overallScore = timeBonus + stuntScore;

		Rankings overallRanking = CalculateOverallRanking (overallScore);

		GameManager.instance.EndGameUI.SetActive (true);

		Text scoreToUpdate = GameManager.instance.EndGameUI.GetComponentInChildren<Text> ();

		Image imageToFill = null;

		// Only direct children of EndGameUI are searched for "ScoreImage"; imageToFill stays null
		// if there is none.
		foreach (RectTransform transform in GameManager.instance.EndGameUI.transform) {
			if (transform.name == "ScoreImage") {
				imageToFill = transform.GetComponent<Image>();
				break;
			}
		}

		// The text uses Unity rich-text tags, and "#.0" prints one decimal, so 123.45 seconds
		// shows as "123.5".
		scoreToUpdate.text = "<size=60>COMPLETED LEVEL " + level + "</size>" +
		       "\n\nStunt Points: <b>" + stuntScore.ToString () + "</b>" +
			   "\nHighest Stunt Combo: " + highestCombo.ToString() +
		       "\n\nStunt Ranking: <b><size=45><color=white>" +  CalculateStuntRanking() + "</color></size></b>" +
		       "\n\nTime Taken: " + Time.timeSinceLevelLoad.ToString ("#.0") + 
		       "\nTime Bonus: <b>" + timeBonus.ToString () + "</b>" +
		       "\n\nTime Ranking: <b><size=45><color=white>" + CalculateTimeRanking() + "</color></size></b>" +
		       "\n\nTotal Score: <b><size=60>" + overallScore.ToString () + "</size></b>" +
			   "\n\nOverall Ranking: <b><size=60><color=orange>" + overallRanking.ToString() + "</color></size></b>";

		if (rankingImages.ContainsKey(overallRanking)) {
			imageToFill.sprite = rankingImages[overallRanking];
		}
	}

	// Calculate the Stunt Ranking
	Rankings CalculateStuntRanking() {
		// Each band is 10% of the threshold. With 1000000, a score of 1000000 is SS, 850000 is A
		// (below 900000 but not 800000), and anything under 500000 is E.
		float score = GameManager.instance.TotalScore;
		float threshold = stuntThresholdMax;
		Rankings calculatedRanking = Rankings.SS;

		if (score < threshold) {
			calculatedRanking = Rankings.S;
			if (score < 0.9f * threshold) {
				calculatedRanking = Rankings.A;
				if (score < 0.8f * threshold) {
					calculatedRanking = Rankings.B;
					if (score < 0.7f * threshold) {
						calculatedRanking = Rankings.C;
						if (score < 0.6f * threshold) {
							calculatedRanking = Rankings.D;
							if (score < 0.5f * threshold) {
								calculatedRanking = Rankings.E;
							}
						}
					}
				}
			}
		}
		return calculatedRanking;
	}
	
	// Calculates the Time Ranking
	Rankings CalculateTimeRanking() {
		// Longer is worse, in 20% steps above the threshold. With 200, a time of 230 s is S (not
		// above 240), and anything over 400 s is E.
		float time = Time.timeSinceLevelLoad;
		float threshold = timeThresholdMin;
		Rankings calculatedRanking = Rankings.SS;
		
		if (time > threshold) {
			calculatedRanking = Rankings.S;
			if (time > threshold * 1.2f) {
				calculatedRanking = Rankings.A;
				if (time > threshold * 1.4f) {
					calculatedRanking = Rankings.B;
					if (time > threshold * 1.6f) {
						calculatedRanking = Rankings.C;
						if (time > threshold * 1.8f) {
							calculatedRanking = Rankings.D;
							if (time > threshold * 2.0f) {
								calculatedRanking = Rankings.E;
							}
						}
					}
				}
			}
		}
		return calculatedRanking;

	}

	// Calculate the time bonus for this level
	int CalculateTimeBonus() {
		// The bonus is full up to the threshold, then falls linearly to zero at twice it. With
		// 200: 150 s clamps to 0 and pays 200000, 250 s pays 150 × 1000 = 150000, and 400 s or
		// more pays 0.
		float timeAchieved = Time.timeSinceLevelLoad - timeThresholdMin;

		// Clamping time
		if (timeAchieved < 0.0f) {
			timeAchieved = 0.0f;
		}
		else if (timeAchieved > timeThresholdMin) {
			timeAchieved = timeThresholdMin;
		}
	
		float timeBonus = timeBonusMultiplier * (timeThresholdMin - timeAchieved);
		return (int) timeBonus;
	}
	
	// Calculates and Returns the Overall Ranking
	Rankings CalculateOverallRanking(int overallScore) {
		// This is the best total at the targets: the full stunt target plus the maximum time
		// bonus. On MEDIUM it is 1000000 + 200000 = 1200000, so an overall score of 1000000 falls
		// below 1080000 but not 960000 and ranks A.
		float threshold = stuntThresholdMax + (timeThresholdMin * timeBonusMultiplier);
		Rankings calculatedRanking = Rankings.SS;
		
		if (overallScore < threshold) {
			calculatedRanking = Rankings.S;
			if (overallScore < 0.9f * threshold) {
				calculatedRanking = Rankings.A;
				if (overallScore < 0.8f * threshold) {
					calculatedRanking = Rankings.B;
					if (overallScore < 0.7f * threshold) {
						calculatedRanking = Rankings.C;
						if (overallScore < 0.6f * threshold) {
							calculatedRanking = Rankings.D;
							if (overallScore < 0.5f * threshold) {
								calculatedRanking = Rankings.E;
							}
						}
					}
				}
			}
		}		
		return calculatedRanking;
	}

	/// <summary>
	/// Updates the highest combo info during the gameplay to track for the end game
	/// </summary>
	/// <param name="newCombo">New combo.</param>
	public void UpdateHighestCombo(int newCombo) {
		// Only a larger combo replaces the stored one; it is kept for the summary.
		if (newCombo > highestCombo) {
			highestCombo = newCombo;
		}
	}

}
