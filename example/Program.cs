using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads scene 0, then reads lines of held keys from standard input and prints what the
/// screen shows after each. A line holds KeyCode names and optionally a frame count (default 1); a
/// line of only a number waits; "click Credits", "click Back" and "hover NAME" press the title's
/// buttons; lines starting with # are skipped.
/// </summary>
public static class Program
{
	static Dictionary<Text, string> shown = new Dictionary<Text, string>();

	public static void Main()
	{
		Scenes.Register();
		Engine.LoadScene(0);
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				continue;
			if (words[0] == "click" || words[0] == "hover")
			{
				TitleScreen title = UnityEngine.Object.FindObjectOfType<TitleScreen>();
				if (words[0] == "hover")
					title.PlayButtonHoverSound();
				else if (words[1] == "Credits")
					title.ShowCreditsPage();
				else
					title.HideCreditsPage();
			}
			else
			{
				int frames;
				bool counted = int.TryParse(words.Last(), out frames);
				Engine.Hold(words.Take(counted ? words.Length - 1 : words.Length).Select(Enum.Parse<KeyCode>).ToArray());
				Engine.Step(counted ? frames : 1);
			}
			Print();
		}
	}

	/// <summary>
	/// One status line, then each active text whose text changed since it was last printed.
	/// </summary>
	static void Print()
	{
		string status = "frame " + Engine.Frame + " " + Engine.SceneName;
		Player player = UnityEngine.Object.FindObjectOfType<Player>();
		if (player)
		{
			Transform cam = Camera.main.transform;
			status += string.Format(" | player {0} health {1} | camera ({2:F1}, {3:F1}) size {4:F1} | timeScale {5:F2}",
				(Vector2)player.transform.position, player.CurrentHealth, cam.position.x, cam.position.y, Camera.main.orthographicSize, Time.timeScale);
		}
		Console.WriteLine(status);
		foreach (Text text in Engine.Active<Text>())
		{
			string last;
			if (!shown.TryGetValue(text, out last) || last != text.text)
			{
				shown[text] = text.text;
				Console.WriteLine("  " + text.name + ": " + text.text);
			}
		}
	}
}
