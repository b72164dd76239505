/*
 * Xunit tests of the scene 2 camera: CameraBehaviour following inside the ground's bounds, zooming
 * while LeftControl is held and taking offset and damping from zones; a CameraControl added in its
 * place; and a PostEffectsBase effect switched on for a while by the player reaching x = 5. Each
 * test loads the scene with Play.Scene, places the player with Play.PutPlayer and advances with
 * Play.Keys.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class CameraTests
{
	[Fact]
	public void CameraBehaviourFollowsWithinBoundsZoomsOnDashAndTakesZoneOffsets()
	{
		Play.Scene(2);
		Play.Keys(1);
		Transform cam = Camera.main.transform;
		CameraBehaviour follow = cam.GetComponent<CameraBehaviour>();
		Play.PutPlayer(-15f);
		Play.Keys(300);
		// The ground's sprite reaches x = -20, and the view is 8.89 wide each side.
		Assert.Equal(-11.11f, cam.position.x, 2);
		Assert.Equal(-10f, cam.position.z);

		Play.Keys(20, KeyCode.LeftControl);
		Assert.Equal(15f, Camera.main.orthographicSize);
		Play.Keys(60);
		Assert.Equal(5f, Camera.main.orthographicSize);

		Play.PutPlayer(56f);
		Play.Keys(2);
		Assert.Equal(4f, follow.cameraOffset.x);
		Assert.Equal(2f, follow.damping);
		Play.PutPlayer(20f);
		Play.Keys(2);
		Assert.Equal(2f, follow.cameraOffset.x);
		Assert.Equal(5f, follow.damping);
	}

	[Fact]
	public void CameraControlLocksPastItsLimitsAndZoomsWhileBIsHeld()
	{
		Play.Scene(2);
		Transform cam = Camera.main.transform;
		// The follow script is switched off so that only the added CameraControl moves the camera.
		cam.GetComponent<CameraBehaviour>().enabled = false;
		cam.gameObject.AddComponent<CameraControl>();
		Play.Keys(120);
		Play.PutPlayer(-18f);
		Play.Keys(1);
		// The x one step after the player is put at -18 serves as the lock, so it must hold for 60
		// more steps and then fall more than 1 below it once the player is at -10.
		float lockedX = cam.position.x;
		Play.Keys(60);
		Assert.Equal(lockedX, cam.position.x);
		Play.PutPlayer(-10f);
		Play.Keys(60);
		Assert.True(cam.position.x < lockedX - 1f);

		Play.Keys(120, KeyCode.B);
		Assert.InRange(Camera.main.orthographicSize, 3f, 3.5f);
		Play.Keys(240);
		Assert.InRange(Camera.main.orthographicSize, 4.8f, 5f);
	}

	[Fact]
	public void EffectsStayOffUntilANewObjectiveFlashesThem()
	{
		Play.Scene(2);
		Play.Keys(1);
		PostEffectsBase effect = Camera.main.GetComponent<PostEffectsBase>();
		Assert.False(effect.enabled);
		Play.PutPlayer(5f);
		Play.Keys(1);
		Assert.True(effect.enabled);
		Play.Keys(90);
		Assert.False(effect.enabled);
	}
}
