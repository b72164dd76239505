/*
 * Xunit tests of scene flow and the GameManager, ScoreManager and AudioManager: splash to title to
 * level, the credits page, one AudioManager across loads, the level's HUD built from prefabs,
 * respawn, reload and exit keys, aim slow motion, combo tallies and the goal's ranking panel. Each
 * test loads a scene with Play.Scene and drives it with Play.Keys, Play.PutPlayer and direct
 * calls, then reads the outcome through Engine, Play.Text and the managers' fields.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	[Fact]
	public void SplashTakesAKeyOnlyLateInItsFadeThenLoadsTheTitle()
	{
		Play.Scene(0);
		Play.Keys(60);
		// A Space press after 60 steps has no effect, as the scene is still Splash after 130 steps
		// (60 + 1 + 69), while a press at that point reaches the Title within 20 more.
		Play.Keys(1, KeyCode.Space);
		Play.Keys(69);
		Assert.Equal("Splash", Engine.SceneName);
		Play.Keys(1, KeyCode.Space);
		Play.Keys(20);
		Assert.Equal("Title", Engine.SceneName);
	}

	[Fact]
	public void TitleShowsAndHidesCreditsAndStartsTheLevel()
	{
		Play.Scene(1);
		GameObject credits = GameObject.Find("Credits");
		TitleScreen title = Object.FindObjectOfType<TitleScreen>();
		Play.Keys(1);
		Assert.False(credits.activeSelf);
		title.ShowCreditsPage();
		Assert.True(credits.activeSelf);
		// While the credits page is open, Space does not start the level, and Escape closes the
		// page.
		Play.Keys(1, KeyCode.Space);
		Assert.Equal("Title", Engine.SceneName);
		Play.Keys(1, KeyCode.Escape);
		Assert.False(credits.activeSelf);
		title.ShowCreditsPage();
		title.HideCreditsPage();
		Assert.False(credits.activeSelf);
		Play.Keys(1, KeyCode.Space);
		Assert.Equal("Level", Engine.SceneName);
	}

	[Fact]
	public void AudioManagerStaysSingleAcrossLoadsAndBgmOffDisablesItsSource()
	{
		Play.Scene(0);
		Play.Keys(1);
		AudioManager first = AudioManager.instance;
		Assert.True(first.GetComponent<AudioSource>().enabled);
		// Going to scene 1 and back to scene 0 must leave exactly one active AudioManager, the
		// first one.
		Application.LoadLevel(1);
		Play.Keys(1);
		Application.LoadLevel(0);
		Play.Keys(2);
		Assert.Same(first, Engine.Active<AudioManager>().Single());

		Play.Scene(0);
		// enableBGM is cleared before any step runs, and after one step the manager's AudioSource
		// must be disabled.
		Object.FindObjectOfType<AudioManager>().enableBGM = false;
		Play.Keys(1);
		Assert.False(AudioManager.instance.GetComponent<AudioSource>().enabled);
	}

	[Fact]
	public void LevelBuildsItsHudFromResources()
	{
		Play.Scene(2);
		List<string> hud = new List<string>();
		foreach (Transform child in GameObject.Find("HUD").transform)
			hud.Add(child.name);
		// The first four children of HUD are skipped, and the next five must be these prefab
		// copies in this order.
		Assert.Equal(new[] { "DamageUIFeedback(Clone)", "StuntInfo(Clone)", "QuestInfo(Clone)", "QuestHeader(Clone)", "EndGamePanel(Clone)" }, hud.Skip(4));
		Transform panel = GameManager.instance.EndGameUI.transform;
		Assert.IsType<RectTransform>(panel);
		Assert.NotNull(panel.GetComponent<Image>());
		Assert.False(panel.gameObject.activeSelf);
		Assert.All(GameManager.instance.ComboFeedback, Assert.NotNull);
		Assert.NotNull(GameManager.instance.CrateCollectible.GetComponent<CollectibleOrbScript>());
		Assert.Null(GameManager.instance.CollectPowerupFeedback);
		Assert.Equal("0", Play.Text("Score"));
	}

	[Fact]
	public void RRespawnsAtTheCheckpointF1ReloadsAndEscapeGoesToTheSplash()
	{
		Play.Scene(2);
		Play.Keys(1);
		Play.PutPlayer(12f);
		Play.Keys(2);
		Play.PutPlayer(30f);
		Play.Player.Damage(30);
		Play.Keys(1, KeyCode.R);
		// After R the player is still at x = 30 for 25 steps and stands at the checkpoint's x = 12
		// after 10 more, with health back at 100.
		Play.Keys(25);
		Assert.Equal(30f, Play.Player.transform.position.x);
		Play.Keys(10);
		Assert.Equal(12f, Play.Player.transform.position.x);
		Assert.Equal(100, Play.Player.CurrentHealth);
		Assert.True(GameObject.Find("RespawnParticle").GetComponent<ParticleSystem>().isPlaying);

		Player before = Play.Player;
		Play.Keys(1, KeyCode.F1);
		// The old Player tests false because the F1 reload destroyed it, and the new one starts at
		// x = 0.
		Assert.False(before);
		Assert.Equal(0f, Play.Player.transform.position.x);
		Play.Keys(1, KeyCode.Escape);
		Assert.Equal("Splash", Engine.SceneName);
	}

	[Fact]
	public void AimingSlowsTimeAndTheDashRevertsIt()
	{
		Play.Scene(2);
		Play.Keys(1);
		// While LeftControl is held for 40 steps the player dashes at a time scale of 0.02; one
		// step after release the dash ends, and within 60 more steps the scale is back to 1 with
		// ModifyTimeScale cleared.
		Play.Keys(40, KeyCode.LeftControl);
		Assert.True(Play.Player.IsDash);
		Assert.Equal(0.02f, Time.timeScale);
		Play.Keys(1);
		Assert.False(Play.Player.IsDash);
		Assert.True(Time.timeScale < 1f);
		Play.Keys(60);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameManager.ModifyTimeScale);
	}

	[Fact]
	public void ComboIsTalliedAsScoreTimesMultiplierAfterThreeSeconds()
	{
		Play.Scene(2);
		Play.Keys(1);
		// Two WALLDASHCOMBO stunts make a combo of 400 at multiplier 2, so the tally adds 400 × 2
		// = 800; Score is still 0 at 176 steps after them and 800 at 186, with ScoreGathered reset
		// to 0.
		GameManager.ScoreManager.IncreaseScore(ScoreManager.StuntTypes.WALLDASHCOMBO);
		GameManager.ScoreManager.IncreaseScore(ScoreManager.StuntTypes.WALLDASHCOMBO);
		Assert.Equal("400", Play.Text("ComboScore"));
		Assert.Equal("2", Play.Text("ComboMultiplier"));
		Assert.Same(GameManager.instance.ComboFeedback[0], GameObject.Find("award").GetComponent<Image>().sprite);
		Play.Keys(175);
		Assert.Equal("0", Play.Text("Score"));
		Play.Keys(10);
		Assert.Equal("800", Play.Text("Score"));
		Assert.Equal(0, GameManager.ScoreManager.ScoreGathered);

		// The tally hid the award; the next combo's stage shows it again.
		GameManager.ScoreManager.IncreaseScore(ScoreManager.StuntTypes.WALLDASHCOMBO);
		GameManager.ScoreManager.IncreaseScore(ScoreManager.StuntTypes.WALLDASHCOMBO);
		Assert.Equal(1f, GameObject.Find("award").GetComponent<Image>().color.a);
	}

	[Fact]
	public void GoalTalliesThePendingComboShowsTheRankingAndReturnGoesOn()
	{
		Play.Scene(2);
		Play.Keys(1);
		// One DASH stunt is still pending when the player reaches x = 79; the goal adds its 30 to
		// TotalScore, opens the panel with an S ranking and shows ComboFeedback[3] as ScoreImage.
		GameManager.ScoreManager.IncreaseScore(ScoreManager.StuntTypes.DASH);
		Play.PutPlayer(79f);
		Play.Keys(2);
		Assert.Equal(30, GameManager.instance.TotalScore);
		GameObject panel = GameManager.instance.EndGameUI;
		Assert.True(panel.activeSelf);
		string text = panel.GetComponentInChildren<Text>().text;
		Assert.Contains("Stunt Points: <b>30</b>", text);
		Assert.Contains("Overall Ranking: <b><size=60><color=orange>S<", text);
		Assert.Same(GameManager.instance.ComboFeedback[3], GameObject.Find("ScoreImage").GetComponent<Image>().sprite);
		Play.Keys(1, KeyCode.Return);
		Assert.Equal("Title", Engine.SceneName);
	}
}
