using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts one of the example's scenes on a fresh engine and drives it by held keys and frames.
/// </summary>
static class Play
{
	public static void Scene(int index)
	{
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene(index);
	}

	/// <summary>
	/// Holds the keys (none: all released) for that many frames.
	/// </summary>
	public static void Keys(int frames, params KeyCode[] keys)
	{
		Engine.Hold(keys);
		Engine.Step(frames);
	}

	public static Player Player
	{
		get { return Object.FindObjectOfType<Player>(); }
	}

	/// <summary>
	/// Puts the player standing on the ground at x.
	/// </summary>
	public static void PutPlayer(float x)
	{
		Player.transform.position = new Vector3(x, 1.25f, 0f);
	}

	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	public static string Stunt
	{
		get { return Text("StuntInfo(Clone)"); }
	}
}
