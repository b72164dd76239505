using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The host's part that the engine's scene files would hold: the game's three scenes, built in code
/// with the field values a scene would hold. In the level, running right meets each object in turn.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The steam propeller's mask is built from this as 1 &lt;&lt; 8 = 256, so the player's layer
	/// and that mask always agree.
	/// </summary>
	public const int PlayerLayer = 8;

	/// <summary>
	/// Tests load scenes by number and expect 0 Splash, 1 Title, 2 Level, so keep this order. The
	/// goal's levelToChange must match a name given here.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("Splash", Splash);
		Engine.AddScene("Title", Title);
		Engine.AddScene("Level", Level);
	}

	static void Splash()
	{
		GameObject splash = new GameObject("Splash");
		splash.AddComponent<Animator>().clipLength = 3f;
		splash.AddComponent<SplashScreen>();

		GameObject audio = new GameObject("AudioManager");
		audio.AddComponent<AudioSource>();
		audio.AddComponent<AudioManager>().enableBGM = true;
	}

	static void Title()
	{
		GameObject title = new GameObject("TitleScreen");
		title.AddComponent<AudioSource>();
		title.AddComponent<TitleScreen>();

		Canvas canvas = Make<Canvas>("Canvas", null);
		Make<Text>("StartButton", canvas.transform).text = "Press Space to start";
		Make<Text>("CreditsButton", canvas.transform).text = "Credits";
		Image credits = Make<Image>("Credits", canvas.transform);
		Make<Text>("CreditsText", credits.transform).text = "A game made with love";
		Make<Text>("BackButton", credits.transform).text = "Back";
	}

	static void Level()
	{
		// Centred at x = 40 and 120 wide, the ground spans x = -20 to 100 with its top at y = 0.
		// The same-width sprite is the camera's bound.
		GameObject ground = Box("Ground", 40f, -1f, 120f, 2f, false);
		ground.AddComponent<SpriteRenderer>().size = new Vector2(120f, 24f);

		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 2f, -10f);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraBehaviour>().level = ground.GetComponent<SpriteRenderer>();
		cam.GetComponent<CameraBehaviour>().cameraOffset = new Vector3(2f, 1f, 0f);
		cam.AddComponent<PostEffectsBase>();
		cam.AddComponent<CameraEffectToggle>();

		// A test skips these four HUD children and expects the clones added at load after them, so
		// add new children after TutorialText.
		Canvas hud = Make<Canvas>("HUD", null);
		Text score = Make<Text>("Score", hud.transform);
		Image combo = Make<Image>("combo", hud.transform);
		Text multiplier = Make<Text>("ComboMultiplier", combo.transform);
		Text comboScore = Make<Text>("ComboScore", combo.transform);
		Image award = Make<Image>("award", hud.transform);
		Text tutorialText = Make<Text>("TutorialText", hud.transform);
		tutorialText.text = "Press Space to jump";
		tutorialText.gameObject.SetActive(false);

		GameObject manager = new GameObject("GameManager");
		manager.AddComponent<AudioSource>();
		RankingManager ranking = manager.AddComponent<RankingManager>();
		ranking.stuntThresholdMax = 3000;
		ranking.timeThresholdMin = 60;
		GameManager game = manager.AddComponent<GameManager>();
		game.scoreText = score;
		game.comboMultiplierText = multiplier;
		game.comboText = comboScore;
		game.currentComboAnim = award.gameObject.AddComponent<Animator>();
		game.actionScore = new ActionScores();

		// A height of 2.5 centred at 1.25 puts the feet on the ground's top at y = 0.
		GameObject player = Box("Player", 0f, 1.25f, 1f, 2.5f, false);
		player.tag = "Player";
		player.layer = PlayerLayer;
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<Player>();

		Tutorial tutorial = Box("JumpTutorial", 5f, 5f, 6f, 10f, true).AddComponent<Tutorial>();
		tutorial.tutorialText = tutorialText.gameObject;
		tutorial.taskHeader = "Jumping";
		tutorial.task = "Jump";
		tutorial.actionCheck = Tutorial.ActionChecks.JUMP;
		tutorial.numOfTimes = 2;

		GameObject checkPoint = Box("CheckPoint", 12f, 1.5f, 1f, 3f, true);
		checkPoint.AddComponent<SpriteRenderer>();
		checkPoint.AddComponent<AudioSource>();
		checkPoint.AddComponent<CheckPoint>().newSprite = new Sprite { name = "CheckPointActive" };
		// Make keeps a zero local position, so the particle sits on the checkpoint at (12, 1.5).
		Make<ParticleSystem>("RespawnParticle", checkPoint.transform);

		// Centred at -0.1 with height 0.2, the pipe's top is flush with the ground at y = 0.
		GameObject pipe = Box("HotPipe", 16f, -0.1f, 3f, 0.2f, false);
		pipe.AddComponent<SpriteRenderer>();
		HotPipesScript hotPipe = pipe.AddComponent<HotPipesScript>();
		hotPipe.HotInterval = 2f;
		hotPipe.CoolInterval = 2f;
		hotPipe.TransitInterval = 0.5f;
		Make<ParticleSystem>("Steam", pipe.transform);

		GameObject orb = new GameObject("Orb");
		orb.transform.position = new Vector3(20f, 1f, 0f);
		orb.AddComponent<CircleCollider2D>().isTrigger = true;
		orb.AddComponent<AudioSource>();
		orb.AddComponent<CollectibleOrbScript>();

		GameObject crate = Box("Crate", 26f, 0.5f, 1f, 1f, false);
		crate.AddComponent<Animator>().clipLength = 0.5f;
		crate.AddComponent<AudioSource>();
		crate.AddComponent<BreakableObject>().withCollectible = true;

		// The blade travels the path's width, from x = 30 to 34.
		GameObject sawPath = Box("SawPath", 32f, 4f, 4f, 1f, true);
		sawPath.AddComponent<CircularSawBladePath>();
		Make<CircularSawBlade>("SawBlade", sawPath.transform).isMoving = true;

		// The belt's top is also at y = 0, and it spans x = 36 to 40.
		ConveyerBeltScript belt = Box("Conveyor", 38f, -0.1f, 4f, 0.2f, false).AddComponent<ConveyerBeltScript>();
		belt.direction = 1f;
		belt.magnitude = 3f;

		SteamPropellerScript steam = Box("SteamPropeller", 44f, 3f, 2f, 6f, true).AddComponent<SteamPropellerScript>();
		steam.propelStrength_Y = 25f;
		steam.layersToDetect = 1 << PlayerLayer;

		GameObject comboArea = Box("ComboArea", 50f, 3f, 2f, 6f, true);
		comboArea.AddComponent<ParticleSystem>();
		comboArea.AddComponent<AudioSource>();
		comboArea.AddComponent<ComboArea>();

		CameraModifier modifier = Box("CameraModifier", 56f, 5f, 4f, 10f, true).AddComponent<CameraModifier>();
		modifier.offsetOverride = new Vector3(4f, 2f, 0f);
		modifier.offsetSpeed = 2f;

		Box("Wall", 62f, 2.5f, 1f, 5f, false);

		Box("Goal", 80f, 5f, 2f, 10f, true).AddComponent<LevelChanger>().levelToChange = "Title";
	}

	static GameObject Box(string name, float x, float y, float width, float height, bool trigger)
	{
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, 0f);
		BoxCollider2D box = o.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return o;
	}

	static T Make<T>(string name, Transform parent) where T : Component
	{
		GameObject o = new GameObject(name);
		// With worldPositionStays false the zero local position is kept, so the object lands on
		// its parent's position. A null parent leaves it at the origin.
		o.transform.SetParent(parent, false);
		return o.AddComponent<T>();
	}
}
