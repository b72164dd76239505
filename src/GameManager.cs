/*
 * Central scene controller reached through the static instance. On Awake it caches the camera,
 * player, HUD canvas and manager components, loads particle prefabs and sprites from Resources,
 * and instantiates HUD panels under the HUD canvas. While the static time-scale flag is set, each
 * frame eases Time.timeScale toward a slow value during the player's dash and back to 1 otherwise,
 * keeping the physics step proportional. Other scripts call its score, combo, stunt and quest
 * methods to update and fade HUD text, and its spawn helpers to place timed objects. Setting
 * EndGame to true tallies pending scores and shows the end-game ranking.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameManager : MonoBehaviour
{
	#region Variables
	#region Singleton
	/// <summary>
	/// Each Awake overwrites this, so the most recently awakened GameManager is the one instance
	/// returns; it is null before any Awake.
	/// </summary>
	private static GameManager _instance = null;
	public static GameManager instance
	{
		get {return _instance;}
	}
	#endregion
	#region Time Scale
	/// <summary>
	/// Target Time.timeScale while the player dashes; 0.02 runs the game at 2% speed.
	/// </summary>
	[Range(0.01f,1f)][Tooltip("Fraction of amount to slow time during time")]
	public float slowAmount = 0.02f;
	/// <summary>
	/// Static, so ModifyTimeScale can switch the easing on from anywhere; RevertTimeScale clears
	/// it.
	/// </summary>
	private static bool _changeTimeScale;
	private bool endGame = false;
	#endregion
	#region Private Member Variables
	private CameraBehaviour _camera;
	private Player _player;
	private Canvas _hudCanvas;
	/// <summary>
	/// These three are static so other scripts reach them through the static properties without the
	/// instance; each Awake replaces them.
	/// </summary>
	private static ScoreManager _scoreManager;
	private static RankingManager _rankingManager;
	private static CameraEffectToggle _cameraEffect;
	/// <summary>
	/// Running total shown in scoreText; TallyScore adds to it, while the TotalScore setter
	/// overwrites it without updating the text.
	/// </summary>
	private int _totalScore;
	private Tutorial currentTutorial;
	#endregion

	[Header("Score Texts")]
	public Text scoreText;
	public Text comboMultiplierText;
	public Text comboText;

	private GameObject comboObject;
	private Image[] comboImages;
	private Text[] comboTexts;
	public Animator currentComboAnim;
	private Image currentComboImg;
	/// <summary>
	/// Award sprites for the combo tiers, filled from Sprites/comboFeedback_0 to _4;
	/// CheckComboCounter picks one by multiplier.
	/// </summary>
	private Sprite[] comboFeedback = new Sprite[5];

	#region ExtraVariables
	private float widthOrtho;
	/// <summary>
	/// Multiplies Time.deltaTime to form the Lerp factor in ChangeTimeScale; higher values reach
	/// the target scale in fewer frames.
	/// </summary>
	public float initialiseSpeed = 50f;
	private Sprite deactivationSprite;
	private GameObject crateCollectible;
	private GameObject collectPowerupFeedback;
	private GameObject collectCollectibleFeedback;
	private GameObject dashChangeDirectionFeedback;
	private GameObject groundSlamFeedback;
	private GameObject activateCheckpointFeedback;

	private GameObject damageUIFeedback;
	private GameObject endGameUIFeedback;
	private Text stuntUIFeedback;
	private Text questHeader;
	private Text questFeedback;

	[Header("Scores for Actions")]
	public ActionScores actionScore;
	#endregion

	/// <summary>
	/// Played at 0.7 volume through this object's AudioSource whenever CollectCollectibleFeedback
	/// is read before the game ends.
	/// </summary>
	public AudioClip pickupFeedback;
	#endregion

	#region Methods
	#region Unity Default
	void Awake()
	{
		_instance = this;
		// orthographicSize is half the view height in world units, so this gives half the view
		// width; e.g. size 5 on 1920x1080 yields 5 * 1.78 ≈ 8.9.
		float aspectRatio = (float) Screen.width / Screen.height;
		widthOrtho = Camera.main.orthographicSize * aspectRatio;
		// Must run first: CreateUI parents the HUD panels to HUDCanvas, which is assigned here.
		ReferenceComponents();
		InitialiseAllFeedback();
	}

	void Update()
	{
		if(_changeTimeScale)
			ChangeTimeScale();

		// R starts the player's respawn coroutine on this object, so it stops if this object is
		// disabled; F1 reloads the current scene and Escape loads build index 0.
		if(Input.GetKeyDown(KeyCode.R))
		{
			StartCoroutine(Player.RespawnPlayer(0.5f));
		}
		else if (Input.GetKeyDown(KeyCode.F1))
		{
			Application.LoadLevel(Application.loadedLevel);
		}
		else if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel(0);
		}
	}
	#endregion

	#region UI Feedback
	private void InitialiseAllFeedback()
	{
		//Particles
		ReferenceParticleFeedback();

		//Animations
		ReferenceComboFeedback();

		//UI
		InitialiseAllUI();
	}

	private void ReferenceComponents()
	{
		_camera = Camera.main.GetComponent<CameraBehaviour>();
		_player = FindObjectOfType<Player>();
		// GameObject.Find only returns active objects, so an active object named HUD must exist at
		// Awake.
		_hudCanvas = GameObject.Find("HUD").GetComponent<Canvas>();
		// A ScoreManager is added at runtime, whereas a RankingManager must already sit on this
		// GameObject for GetComponent to find it.
		gameObject.AddComponent<ScoreManager>();
		_scoreManager = GetComponent<ScoreManager>();
		_rankingManager = GetComponent<RankingManager>();
		_cameraEffect = FindObjectOfType<CameraEffectToggle>();
	}
	
	private void ReferenceComboFeedback()
	{
		// Child graphics are gathered before the combo object is deactivated, because
		// GetComponentsInChildren without includeInactive skips inactive children.
		comboObject = GameObject.Find("combo");
		comboImages = comboObject.GetComponentsInChildren<Image>();
		comboTexts = comboObject.GetComponentsInChildren<Text>();
		comboObject.SetActive(false);

		for(int i = 0; i < comboFeedback.Length; i++)
		{
			// Resources.Load returns null for a missing sprite, which leaves that tier slot empty.
			comboFeedback[i] = Resources.Load<Sprite>("Sprites/comboFeedback_" + i);
		}

		// Found after combo is hidden, so award must be active and outside the combo hierarchy at
		// this point.
		currentComboImg = GameObject.Find("award").GetComponent<Image>();
		ResetText();
	}

	private void ReferenceParticleFeedback()
	{
		deactivationSprite = Resources.Load<Sprite>("Sprites/Powerup_Deactivated");
		crateCollectible = Resources.Load<GameObject>("CollectiblesOrbInCrate");
		collectPowerupFeedback = Resources.Load<GameObject>("Collect_PowerupParticle");
		collectCollectibleFeedback = Resources.Load<GameObject>("Collect_Collectible");
		dashChangeDirectionFeedback = Resources.Load<GameObject>("Dash_ChangeDirection");
		groundSlamFeedback = Resources.Load<GameObject>("GroundSlamFeedbackParticle");
		activateCheckpointFeedback = Resources.Load<GameObject>("ActivateCheckpointFeedbackParticle");
	}

	/// <summary>
	/// Every panel here starts inactive, because CreateUI defaults activeOnStart to false; the Set
	/// methods activate them on first use.
	/// </summary>
	private void InitialiseAllUI()
	{
		//Damage
		damageUIFeedback = CreateUI("DamageUIFeedback", false);
		//Stunt Scores
		stuntUIFeedback = CreateUI("StuntInfo").GetComponent<Text>();
		//Quests
		questFeedback = CreateUI("QuestInfo").GetComponent<Text>();
		questHeader = CreateUI("QuestHeader").GetComponent<Text>();
		//End Game
		endGameUIFeedback = CreateUI("EndGamePanel", false);
	}

	private GameObject CreateUI(string resourcePath, bool activeOnStart = false)
	{
		GameObject uiObj = Instantiate(Resources.Load<GameObject>(resourcePath));
		// Passing false keeps the prefab's local position and anchors relative to the HUD instead
		// of preserving its world placement; the scale is then forced to 1.
		uiObj.transform.SetParent(HUDCanvas.transform, false);
		uiObj.transform.localScale = Vector3.one;
		uiObj.SetActive(activeOnStart);

		return uiObj;
	}
	#endregion

	#region Time & Scores
	private void ChangeTimeScale()
	{
		//Make sure short lerp values are implemented correctly
		float minTimeDiff = 0.03f;

		// e.g. timeScale 1, deltaTime 0.016 and speed 50 give factor 0.8, so the scale moves from
		// 1 to 0.216; because Time.deltaTime shrinks with the scale, each later step is smaller.
		Time.timeScale = _player.IsDash ? Mathf.Lerp(Time.timeScale, slowAmount, Time.deltaTime * initialiseSpeed) : Mathf.Lerp(Time.timeScale, 1f, Time.deltaTime * initialiseSpeed);

		// Snaps to the target once within 0.03, since the lerp only approaches it and the scaled
		// steps near 0.02 become tiny.
		if(_player.IsDash && (Time.timeScale - slowAmount) < minTimeDiff)
		{
			Time.timeScale = slowAmount;
		}
		else if(_player.IsDash == false && (1 - Time.timeScale) < minTimeDiff)
		{
			Time.timeScale = 1f;
		}
			
		// Keeps 50 physics steps per real second at any scale; at slowAmount 0.02 each step is
		// 0.02 * 0.02 = 0.0004 game seconds, so slowed motion stays smooth.
		Time.fixedDeltaTime = Time.timeScale * .02f;
	}

	public IEnumerator RevertTimeScale(float delay)
	{
		// WaitForSeconds counts scaled time, so while time is slowed the real wait is longer than
		// delay.
		yield return new WaitForSeconds(delay);
		Time.timeScale = 1f;
		Time.fixedDeltaTime = Time.timeScale * .02f;
		// Clearing the flag stops Update from easing again, so the normal scale set above holds.
		_changeTimeScale = false;
		_player.ResetDashDirection();
	}

	public IEnumerator TemporarySlowTime(float slowAmount, float revertDelay)
	{
		// The parameter hides the slowAmount field. fixedDeltaTime and the easing flag are
		// untouched, and while ModifyTimeScale is true ChangeTimeScale overwrites this value on
		// the next frame.
		Time.timeScale = slowAmount;
		// Scaled wait: at a scale of 0.1, a revertDelay of 0.5 lasts about 5 real seconds.
		yield return new WaitForSeconds(revertDelay);
		Time.timeScale = 1f;
	}

	public void TallyScore(int scoreToAdd, int multiplier, bool inCombo = true)
	{
		// e.g. scoreToAdd 50 with multiplier 3 adds 150; a multiplier of 0 adds nothing.
		int finalScore = scoreToAdd * multiplier;
		_totalScore += finalScore;
		scoreText.text = _totalScore.ToString();		

		// Deactivating and then reactivating replays whatever runs on enable, such as an Animator
		// starting over, each time the score changes.
		scoreText.gameObject.SetActive(false);
		scoreText.gameObject.SetActive(true);

		if(inCombo)
		{
			// The panel fades out over 0.7 s and the award sprite is cleared with zero alpha so
			// the next tier starts blank. Durations are in scaled time because ignoreTimeScale is
			// false.
			FadeCombo(.7f);
			currentComboImg.sprite = null;
			currentComboImg.color = new Color(currentComboImg.color.r, currentComboImg.color.g, currentComboImg.color.b, 0f);
			stuntUIFeedback.CrossFadeAlpha(0f, .5f, false);
		}
	}

	private void ResetText()
	{
		scoreText.text = "0";
		comboMultiplierText.text = "0";
		comboText.text = "0";
	}

	public void SetComboText(int scoreToAdd = 0, int comboMultiplier = 0)
	{
		comboText.text = scoreToAdd.ToString();

		// Comparing against the displayed text means the award and its animation update only when
		// the multiplier changes, not on every score within the same multiplier.
		if(comboMultiplierText.text != comboMultiplier.ToString())
		{
			CheckComboCounter(comboMultiplier);
			comboMultiplierText.text = comboMultiplier.ToString();
			comboMultiplierText.gameObject.SetActive(false);
			comboMultiplierText.gameObject.SetActive(true);
		}

		comboObject.SetActive(true);
		// Shows the panel and fades it in over 0.1 s, so a panel that TallyScore faded out becomes
		// visible again.
		FadeCombo(.1f, true);
	}

	public void SetStuntText(string stuntName, int stuntScore, bool forceChange = false, bool allCaps = true)
	{
		// e.g. ("dash", 30) gives "DASH     <b><size=60>+30</size></b>", which the Text renders as
		// rich text with a bold, larger score.
		stuntUIFeedback.text = (allCaps == true ? stuntName.ToUpper() : stuntName) + "     <b><size=60>+" + stuntScore.ToString() + "</size></b>";
		// The enable toggle runs only when the text is hidden or forceChange is set, so rapid
		// updates change the text without restarting it.
		if(stuntUIFeedback.IsActive() == false || forceChange)
		{
			stuntUIFeedback.gameObject.SetActive(false);
			stuntUIFeedback.gameObject.SetActive(true);
		}
	}

	private void CheckComboCounter(int comboStage)
	{
		// Same off-and-on toggle as in TallyScore, replaying the award animation for the new
		// stage.
		currentComboAnim.gameObject.SetActive(false);
		currentComboAnim.gameObject.SetActive(true);
		// Tier ranges: 2–4 use sprite 0, 5–7 sprite 1, 9–11 sprite 2, 12–14 sprite 3 and 15 or
		// more sprite 4. Any other stage keeps the current sprite, which is null after TallyScore;
		// e.g. stage 6 shows comboFeedback[1].
		if(comboStage >= 2 && comboStage <= 4)
		{
			currentComboImg.sprite = comboFeedback[0];
		}
		if(comboStage >= 5 && comboStage <= 7)
		{
			currentComboImg.sprite = comboFeedback[1];
		}
		if(comboStage >= 9 && comboStage <= 11)
		{
			currentComboImg.sprite = comboFeedback[2];
		}
		if(comboStage >= 12 && comboStage <= 14)
		{
			currentComboImg.sprite = comboFeedback[3];
		}
		if(comboStage >= 15)
		{
			currentComboImg.sprite = comboFeedback[4];
		}
		// Restores full alpha that TallyScore zeroed, once this stage has a sprite.
		if(currentComboImg.sprite)
		{
			if(currentComboImg.color.a == 0)
			{
				currentComboImg.color = new Color(currentComboImg.color.r, currentComboImg.color.g, currentComboImg.color.b, 1f);
			}
		}

	}

	private void FadeCombo(float duration, bool fadeIn = false)
	{
		// The objects stay active throughout, so faded-out graphics are only transparent.
		foreach(Image image in comboImages)
		{
			image.CrossFadeAlpha(fadeIn == true ? 1f : 0f, duration, false);
		}
		foreach(Text text in comboTexts)
		{
			text.CrossFadeAlpha(fadeIn == true ? 1f : 0f, duration, false);
		}
	}

	#endregion

	#region Quest
	public void SetQuestHeader(string header)
	{
		// Restores alpha because FadeQuestText leaves the header active but transparent.
		questHeader.CrossFadeAlpha(1f, .1f, false);
		questHeader.text = header;

		if(questHeader.IsActive() == false)
		{
			questHeader.gameObject.SetActive(true);
		}	
	}

	public void SetQuestText(string quest, int actionCounter, int maxActions)
	{
		questFeedback.CrossFadeAlpha(1f, .1f, false);
		// Resets the tint to white, undoing the green that FadeQuestText applies on completion.
		questFeedback.CrossFadeColor(Color.white, .1f, false, true);
		// e.g. ("Dash", 2, 5) shows "Dash 2/5".
		questFeedback.text = quest + " " + actionCounter.ToString() +"/" + maxActions;

		if(questFeedback.IsActive() == false)
		{
			questFeedback.gameObject.SetActive(true);
		}		


	}

	public IEnumerator FadeQuestText(float delay = 1f, bool completeQuest = true)
	{
		if(completeQuest)
		{
			questFeedback.CrossFadeColor(Color.green, .5f, false, true);
		}
		// Scaled wait; afterwards both texts fade over half the delay (delay 1 gives 0.5 s) and
		// stay active at alpha 0.
		yield return new WaitForSeconds(delay);
		questFeedback.CrossFadeAlpha(0f, delay * .5f, false);
		questHeader.CrossFadeAlpha(0f, delay * .5f, false);
	}
	#endregion

	#region Feedback Reference
	public GameObject SpawnFeedback(GameObject spawnObj, Vector3 spawnPos, float destroyDelay)
	{
		GameObject particle = Instantiate(spawnObj, spawnPos, Quaternion.identity);
		// Unlike Spawn, destruction is always scheduled, so a destroyDelay of 0 removes the object
		// at the end of the frame.
		Destroy(particle, destroyDelay);
		return particle;
	}

	public void ActivateDamageFeedback()
	{
		// Toggling replays the damage effect even if it is already showing.
		damageUIFeedback.SetActive(false);
		damageUIFeedback.SetActive(true);
	}
	#endregion

	#region Getter & Setters
	public bool EndGame
	{
		get{ return endGame;}
		set
		{
			// Every true assignment tallies pending scores first and then shows the ranking end
			// state; assigning false only clears the flag.
			endGame = value;
			if(endGame)
			{
				if(_scoreManager.RequireTallyScore)
				{
					_scoreManager.TallyAllScores();
				}
				_rankingManager.ShowEndGameState();
			}
		}
	}
	public CameraBehaviour SceneCam
	{
	get
		{return _camera;}
	set
		{_camera = value;}
	}
	public Player Player
	{
		get{return _player;}
		set{_player = value;}
	}
	public Canvas HUDCanvas
	{
		get{return _hudCanvas;}
		set{_hudCanvas = value;}
	}
	public static ScoreManager ScoreManager
	{
		get{return _scoreManager;}
	}
	public static RankingManager RankingManager
	{
		get{return _rankingManager;}
	}
	public static CameraEffectToggle CameraEffect
	{
		get{return _cameraEffect;}
	}
	public int TotalScore
	{
		get{return _totalScore;}
		set{_totalScore = value;}
	}

	public Tutorial CurrentTutorial
	{
		get{return currentTutorial;}
		set{currentTutorial = value;}
	}

	public float WidthOrtho
	{
		get{return widthOrtho;}
	}

	/// <summary>
	/// Static switch read by Update; while it is true, ChangeTimeScale runs every frame on the
	/// instance.
	/// </summary>
	public static bool ModifyTimeScale
	{
		get{return _changeTimeScale;}
		set{_changeTimeScale = value;}
	}


	public Sprite DeactivationSprite
	{
		get{ return deactivationSprite;}
	}

	public GameObject CrateCollectible
	{
		get{ return crateCollectible;}
	}

	public GameObject CollectPowerupFeedback
	{
		get{ return collectPowerupFeedback;}
	}

	public GameObject CollectCollectibleFeedback
	{
		get
		{ 
			// A side effect of reading: each read plays the pickup sound unless the game has
			// ended, so LevelChanger's post-game bursts stay silent.
			if(!endGame)
				GetComponent<AudioSource>().PlayOneShot(pickupFeedback, 0.7f);
			return collectCollectibleFeedback;
		}
	}

	public GameObject ActivateCheckpointFeedback
	{
		get{ return activateCheckpointFeedback;}
	}

	public GameObject DashChangeFeedback
	{
		get{ return dashChangeDirectionFeedback;}
	}

	public GameObject GroundSlamFeedback
	{
		get{return groundSlamFeedback;}
	}

	public GameObject EndGameUI
	{
		get{return endGameUIFeedback;}
	}

	/// <summary>
	/// Returns the array itself, so callers see and can change the loaded sprites in place.
	/// </summary>
	public Sprite[] ComboFeedback
	{
		get{return comboFeedback;}
	}
	#endregion

	#region Object Spawner
	public GameObject Spawn(GameObject spawn, Vector3 pos, float destroyTime = 0)
	{
		GameObject newObject = Instantiate(spawn, pos, Quaternion.identity);
		// A destroyTime of 0 leaves the object alive; any other value schedules its destruction
		// after that many seconds.
		if(destroyTime != 0f)
			Destroy(newObject, destroyTime);

		return newObject;
	}

	public GameObject HUDSpawn(GameObject spawn, float destroyTime = 0)
	{
		GameObject spawnObj = Instantiate(spawn);

		// Keeps the prefab's local layout under the HUD canvas; unlike CreateUI, the scale is not
		// reset.
		spawnObj.transform.SetParent(HUDCanvas.transform, false);

		if(destroyTime != 0f)
			Destroy(spawnObj, destroyTime);

		return spawnObj;
	}

	#endregion
	#endregion
}
