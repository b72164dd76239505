/*
 * Xunit tests of scene 2's level objects: a checkpoint that activates once, a crate broken only by
 * a dash, an orb that adds score and health, a saw blade that pauses at each end, a combo area
 * that scores once per visit and shakes the camera, a conveyor belt, a hot pipe on a cycle and a
 * steam propeller filtered by layer. Each test places the player with Play.PutPlayer and advances
 * with Play.Keys, then checks positions, health, scores and component states.
 */
using UnityEngine;
using Xunit;

public class LevelObjectTests
{
	[Fact]
	public void CheckPointActivatesOnce()
	{
		Play.Scene(2);
		Play.Keys(1);
		CheckPoint checkPoint = Object.FindObjectOfType<CheckPoint>();
		Play.PutPlayer(12f);
		Play.Keys(1);
		Assert.Same(checkPoint, Play.Player.RespawnCheckpoint);
		Assert.Equal(2.4f, Play.Player.RespawnPos.y, 3);
		Assert.Same(checkPoint.newSprite, checkPoint.GetComponent<SpriteRenderer>().sprite);
		Assert.True(checkPoint.GetComponent<AudioSource>().isPlaying);
		Assert.NotNull(GameObject.Find("ActivateCheckpointFeedbackParticle(Clone)"));
		// RespawnPos is cleared by hand so that a second activation would show up, and leaving to
		// x = 20 and coming back to x = 12 must leave it at zero.
		Play.Player.RespawnPos = Vector2.zero;
		Play.PutPlayer(20f);
		Play.Keys(2);
		Play.PutPlayer(12f);
		Play.Keys(2);
		Assert.Equal(Vector2.zero, Play.Player.RespawnPos);
	}

	[Fact]
	public void DashingIntoTheCrateBreaksItAndReleasesItsOrb()
	{
		Play.Scene(2);
		Play.Keys(1);
		GameObject crate = GameObject.Find("Crate");
		CollectibleOrbScript orb = crate.GetComponentInChildren<CollectibleOrbScript>();
		Assert.False(orb.GetComponent<CircleCollider2D>().enabled);
		Play.PutPlayer(24f);
		// Walking into the crate from x = 24 leaves it whole, while a dash from x = 22
		// (LeftControl for 5 steps, then RightArrow) breaks it, frees the orb from its parent and
		// turns on its collider and physics.
		Play.Keys(30, KeyCode.RightArrow);
		Play.Keys(60);
		Assert.True(crate);
		Play.PutPlayer(22f);
		Play.Keys(5, KeyCode.LeftControl);
		Play.Keys(1, KeyCode.RightArrow);
		Play.Keys(150);
		Assert.False(crate);
		Assert.Null(orb.transform.parent);
		Assert.True(orb.GetComponent<CircleCollider2D>().enabled);
		Assert.False(orb.GetComponent<Rigidbody2D>().isKinematic);
	}

	[Fact]
	public void OrbAddsScoreComboAndHealth()
	{
		Play.Scene(2);
		Play.Keys(1);
		GameObject orb = GameObject.Find("Orb");
		Play.Player.Damage(30);
		Play.PutPlayer(20f);
		Play.Keys(1);
		Assert.False(orb);
		Assert.Equal(80, Play.Player.CurrentHealth);
		Assert.Equal(10, GameManager.instance.TotalScore);
		Assert.Equal(10, GameManager.ScoreManager.ScoreGathered);
		Assert.NotNull(GameObject.Find("Collect_Collectible(Clone)"));
		// The pickup sound outlives the orb.
		Assert.Contains(Engine.Active<AudioSource>(), s => s.isPlaying && s.transform.position.Equals(new Vector3(20f, 1f, 0f)));
	}

	[Fact]
	public void SawBladeGoesAndComesBackPausingAtEachEnd()
	{
		Play.Scene(2);
		Transform blade = GameObject.Find("SawBlade").transform;
		// The blade is at x = 34 at both 45 and 100 steps, at x = 30 at both 190 and 235, and past
		// 30 again at 260, so the paired readings fall inside its pauses at each end.
		Play.Keys(45);
		Assert.Equal(34f, blade.position.x);
		Play.Keys(55);
		Assert.Equal(34f, blade.position.x);
		Play.Keys(90);
		Assert.Equal(30f, blade.position.x);
		Play.Keys(45);
		Assert.Equal(30f, blade.position.x);
		Play.Keys(25);
		Assert.True(blade.position.x > 30f);
	}

	[Fact]
	public void ComboAreaScoresOncePerVisitAndItsShakeEndsWhereItBegan()
	{
		Play.Scene(2);
		Play.Keys(1);
		Transform cam = Camera.main.transform;
		// The follow script is off so that only the shake moves the camera, and its end position
		// can be compared with start.
		cam.GetComponent<CameraBehaviour>().enabled = false;
		Vector3 start = cam.position;
		ParticleSystem particle = Object.FindObjectOfType<ComboArea>().GetComponent<ParticleSystem>();
		Play.PutPlayer(50f);
		Play.Keys(1);
		Assert.Equal(200, GameManager.ScoreManager.ScoreGathered);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(particle.isPlaying);
		// In the dash's slow motion the shake still ends on unscaled time.
		Time.timeScale = 0.02f;
		Play.Keys(20);
		Assert.Equal(start, cam.position);
		Time.timeScale = 0.5f;
		Play.Keys(40);
		Assert.Equal(start, cam.position);
		// Leaving to x = 47 stops the particle, and coming back to x = 50 must not add a second
		// 200.
		Play.PutPlayer(47f);
		Play.Keys(2);
		Assert.False(particle.isPlaying);
		Play.PutPlayer(50f);
		Play.Keys(2);
		Assert.Equal(200, GameManager.ScoreManager.ScoreGathered);
	}

	[Fact]
	public void ConveyorPushesOnlyAPlayerOnTop()
	{
		Play.Scene(2);
		Play.Keys(1);
		Play.PutPlayer(38f);
		Play.Keys(30);
		Assert.InRange(Play.Player.transform.position.x, 39.4f, 39.5f);

		// Raised to the player's middle, the belt is met at its side.
		GameObject.Find("Conveyor").transform.position = new Vector3(38f, 1.25f, 0f);
		Play.PutPlayer(41f);
		Play.Keys(30, KeyCode.LeftArrow);
		// Walking left from x = 41 against the side of the raised belt leaves the player stopped
		// at 40.5 rather than carried along.
		Assert.Equal(40.5f, Play.Player.transform.position.x, 3);
	}

	[Fact]
	public void HotPipeCyclesAndDamagesOnlyWhileHot()
	{
		Play.Scene(2);
		SpriteRenderer pipe = GameObject.Find("HotPipe").GetComponent<SpriteRenderer>();
		ParticleSystem steam = GameObject.Find("Steam").GetComponent<ParticleSystem>();
		Play.PutPlayer(16f);
		// The pipe is red after 61 steps with health at 88 to 90, white with its steam stopped at
		// 161, does no damage from 161 to 221, and is red again at 371 with steam playing and
		// health lower.
		Play.Keys(61);
		Assert.Equal(Color.red, pipe.color);
		Assert.InRange(Play.Player.CurrentHealth, 88, 90);
		Play.Keys(100);
		Assert.Equal(Color.white, pipe.color);
		Assert.False(steam.isPlaying);
		int health = Play.Player.CurrentHealth;
		Play.Keys(60);
		Assert.Equal(health, Play.Player.CurrentHealth);
		Play.Keys(150);
		Assert.Equal(Color.red, pipe.color);
		Assert.True(steam.isPlaying);
		Assert.True(Play.Player.CurrentHealth < health);
	}

	[Fact]
	public void SteamPropellerLiftsOnlyMaskedLayers()
	{
		Play.Scene(2);
		Play.Keys(1);
		// Box keeps the default layer 0, and it drops to y = 0.5 while the player at x = 43.5 is
		// lifted above 2.
		GameObject crateBox = new GameObject("Box");
		crateBox.transform.position = new Vector3(44.5f, 3f, 0f);
		crateBox.AddComponent<BoxCollider2D>();
		crateBox.AddComponent<Rigidbody2D>();
		Play.PutPlayer(43.5f);
		Play.Keys(60);
		Assert.True(Play.Player.transform.position.y > 2f);
		Assert.Equal(0.5f, crateBox.transform.position.y, 2);

		// A body stays lifted while its taller collider is in, after its shorter one has left.
		Play.PutPlayer(0f);
		GameObject rider = new GameObject("Rider");
		rider.layer = Scenes.PlayerLayer;
		rider.transform.position = new Vector3(44f, 5f, 0f);
		rider.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2.5f);
		rider.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
		Rigidbody2D body = rider.AddComponent<Rigidbody2D>();
		Play.Keys(1);
		// The velocity is zeroed after the move, so any upward speed after 10 steps must come from
		// the lift.
		rider.transform.position = new Vector3(44f, 6.9f, 0f);
		body.velocity = Vector2.zero;
		Play.Keys(10);
		Assert.True(body.velocity.y > 0f);
	}
}
