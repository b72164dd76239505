/*
 * Drives scene 2 with held keys and checks the player's moves by the quest and stunt texts and the
 * clones they leave. Each test steps one keyless frame before touching scene objects.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void TutorialCountsJumpsToCompletionAndScoresOnce()
	{
		Play.Scene(2);
		Play.Keys(1);
		// Sets the player on the ground at x 5 before the first jump is counted.
		Play.PutPlayer(5f);
		Play.Keys(1);
		Assert.Equal("Jumping", Play.Text("QuestHeader(Clone)"));
		Assert.Equal("Jump 0/2", Play.Text("QuestInfo(Clone)"));
		Play.Keys(1, KeyCode.Space);
		Assert.Equal("Jump 1/2", Play.Text("QuestInfo(Clone)"));
		Play.Keys(120);
		Play.Keys(1, KeyCode.Space);
		Assert.Equal("Jump 2/2", Play.Text("QuestInfo(Clone)"));
		Assert.Equal("JUMPING     <b><size=60>+100</size></b>", Play.Stunt);
		// Once the count reaches 2/2, a third jump leaves it there, and no TutorialText object
		// remains.
		Play.Keys(120);
		Play.Keys(1, KeyCode.Space);
		Assert.Equal("Jump 2/2", Play.Text("QuestInfo(Clone)"));
		Assert.Null(GameObject.Find("TutorialText"));
	}

	[Fact]
	public void PlayerRunsJumpsDashesCounterDashesSlamsAndSlides()
	{
		Play.Scene(2);
		Play.Keys(1);
		Transform player = Play.Player.transform;
		Play.Keys(30, KeyCode.RightArrow);
		Assert.Equal(2.9f, player.position.x, 2);
		Play.Keys(1, KeyCode.Space);
		Play.Keys(20);
		Assert.True(player.position.y > 3f);
		Assert.StartsWith("AIRBOURNE", Play.Stunt);

		// After LeftControl, one more arrow picks the stunt: right, the way the run went, gives
		// DASH; left, after a short pause, gives BACKFLIP.
		Play.Keys(10, KeyCode.LeftControl);
		Play.Keys(1, KeyCode.RightArrow);
		Assert.Equal("DASH     <b><size=60>+30</size></b>", Play.Stunt);
		Play.Keys(3);
		Play.Keys(10, KeyCode.LeftControl);
		Play.Keys(1, KeyCode.LeftArrow);
		Assert.Equal("BACKFLIP     <b><size=60>+15</size></b>", Play.Stunt);
		Assert.NotNull(GameObject.Find("Dash_ChangeDirection(Clone)"));

		Play.Keys(80);
		Play.Keys(1, KeyCode.Space);
		Play.Keys(30);
		Play.Keys(1, KeyCode.DownArrow);
		Play.Keys(30);
		Assert.Equal("GROUND SLAM     <b><size=60>+50</size></b>", Play.Stunt);
		Assert.NotNull(GameObject.Find("GroundSlamFeedbackParticle(Clone)"));

		// At y 4 the player is above ground; holding right for 30 frames shows WALL SLIDE, with
		// vertical speed exactly -2.
		player.position = new Vector3(61f, 4f, 0f);
		Play.Keys(30, KeyCode.RightArrow);
		Assert.StartsWith("WALL SLIDE", Play.Stunt);
		Assert.Equal(-2f, Play.Player.GetComponent<Rigidbody2D>().velocity.y);
	}
}
