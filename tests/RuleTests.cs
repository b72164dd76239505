/*
 * Checks scene 2's scoring and ranking rules by setting scores and thresholds directly and reading
 * the end-game and HUD texts. Each part reloads the scene on a fresh engine, so changed
 * thresholds, difficulty or pipe fields don't carry over.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// Returns the first Text under the end-game UI, which holds the stunt, time and overall
	/// rankings as rich text.
	/// </summary>
	static string Ranking(int totalScore)
	{
		GameManager.instance.TotalScore = totalScore;
		GameManager.RankingManager.ShowEndGameState();
		return GameManager.instance.EndGameUI.GetComponentInChildren<Text>().text;
	}

	[Fact]
	public void RankingBandsTimeBonusAndDifficultyThresholds()
	{
		Play.Scene(2);
		Play.Keys(1);
		// The example's level asks for 3000 stunt points and 60 s.
		int[] scores = { 3000, 2999, 2699, 2399, 2099, 1799, 1499 };
		// Each score is one below a band floor: 2699 misses 2700 and ranks A, so the floors run
		// 3000, 2700, 2400, 2100, 1800 and 1500.
		string[] bands = { "SS", "S", "A", "B", "C", "D", "E" };
		for (int i = 0; i < scores.Length; i++)
			Assert.Contains("Stunt Ranking: <b><size=45><color=white>" + bands[i] + "<", Ranking(scores[i]));
		Assert.Contains("Overall Ranking: <b><size=60><color=orange>SS<", Ranking(3000));
		Assert.Same(GameManager.instance.ComboFeedback[4], GameObject.Find("ScoreImage").GetComponent<Image>().sprite);
		Assert.Contains("Overall Ranking: <b><size=60><color=orange>E<", Ranking(-30000));
		Assert.Same(GameManager.instance.ComboFeedback[4], GameObject.Find("ScoreImage").GetComponent<Image>().sprite);

		// With a score of 0 only time varies: bonus 1000 and SS at once, B after 89 more frames,
		// bonus 0 and E after 60 more.
		GameManager.RankingManager.timeThresholdMin = 1;
		Assert.Contains("Time Bonus: <b>1000</b>", Ranking(0));
		Assert.Contains("Time Ranking: <b><size=45><color=white>SS<", Ranking(0));
		Play.Keys(89);
		Assert.Contains("Time Ranking: <b><size=45><color=white>B<", Ranking(0));
		Play.Keys(60);
		Assert.Contains("Time Bonus: <b>0</b>", Ranking(0));
		Assert.Contains("Time Ranking: <b><size=45><color=white>E<", Ranking(0));

		Play.Scene(2);
		// Difficulty is set before the first frame; after it EASY reads 1500 and 84, HARD 4200 and
		// 30.
		GameManager.RankingManager.difficulty = RankingManager.LevelDifficulty.EASY;
		Play.Keys(1);
		Assert.Equal(1500, GameManager.RankingManager.stuntThresholdMax);
		Assert.Equal(84, GameManager.RankingManager.timeThresholdMin);
		Play.Scene(2);
		GameManager.RankingManager.difficulty = RankingManager.LevelDifficulty.HARD;
		Play.Keys(1);
		Assert.Equal(4200, GameManager.RankingManager.stuntThresholdMax);
		Assert.Equal(30, GameManager.RankingManager.timeThresholdMin);
	}

	[Fact]
	public void OnlyTheWallDashComboRaisesTheCounterAndStagesPickTheAward()
	{
		Play.Scene(2);
		Play.Keys(1);
		ScoreManager scores = GameManager.ScoreManager;
		Image award = GameObject.Find("award").GetComponent<Image>();
		scores.IncreaseScore(ScoreManager.StuntTypes.DASH);
		scores.IncreaseScore(ScoreManager.StuntTypes.DASH);
		// Two DASH calls show one summed line, +60, and the combo stays at 1.
		Assert.Equal("DASH     <b><size=60>+60</size></b>", Play.Stunt);
		Assert.Equal("1", Play.Text("ComboMultiplier"));
		string[] names = { "CRAZY COMBO", "GROUND SLAM", "AIRBOURNE", "WALL SLIDE", "BACKFLIP" };
		ScoreManager.StuntTypes[] stunts = { ScoreManager.StuntTypes.WALLDASHCOMBO, ScoreManager.StuntTypes.GROUNDSLAM, ScoreManager.StuntTypes.AIRTIME, ScoreManager.StuntTypes.SLIDE, ScoreManager.StuntTypes.BACKFLIP };
		for (int i = 0; i < stunts.Length; i++)
		{
			scores.IncreaseScore(stunts[i]);
			Assert.StartsWith(names[i] + "     ", Play.Stunt);
		}
		// The five stunts, one of them WALLDASHCOMBO, leave the combo at 2; NONE throws
		// KeyNotFoundException.
		Assert.Equal("2", Play.Text("ComboMultiplier"));
		Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => scores.IncreaseScore(ScoreManager.StuntTypes.NONE));

		// Stage 2 to 4: award 0; 5 to 7: 1; 8 keeps 1; 9 to 11: 2; 12 to 14: 3; 15 on: 4.
		int[] stageAward = { 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 3, 3, 3, 4 };
		// stageAward is read at stage - 2: stage 3 reads index 1, award 0; stage 15 reads index
		// 13, award 4.
		for (int stage = 3; stage <= 15; stage++)
		{
			scores.IncreaseScore(ScoreManager.StuntTypes.WALLDASHCOMBO);
			Assert.Same(GameManager.instance.ComboFeedback[stageAward[stage - 2]], award.sprite);
		}
	}

	[Fact]
	public void StaticPipesStayInOneState()
	{
		Play.Scene(2);
		HotPipesScript pipe = Object.FindObjectOfType<HotPipesScript>();
		// With HotInterval 0 the static pipe stays white, particles stopped, health 100; with its
		// own interval it stays red, plays particles, and health falls below 80.
		pipe.StaticPipe = true;
		pipe.HotInterval = 0f;
		Play.PutPlayer(16f);
		Play.Keys(300);
		Assert.Equal(Color.white, pipe.GetComponent<SpriteRenderer>().color);
		Assert.False(pipe.GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.Equal(100, Play.Player.CurrentHealth);

		Play.Scene(2);
		pipe = Object.FindObjectOfType<HotPipesScript>();
		pipe.StaticPipe = true;
		Play.PutPlayer(16f);
		Play.Keys(300);
		Assert.Equal(Color.red, pipe.GetComponent<SpriteRenderer>().color);
		Assert.True(pipe.GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.True(Play.Player.CurrentHealth < 80);
	}
}
