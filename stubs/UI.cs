// Stand-in for the engine, written for this project: the UI graphics, and the namespaces and image
// effects that the scripts name. Nothing is drawn; text, sprites, colours and fades are kept.
using UnityEngine;

namespace UnityEngine.UI
{
	/// <summary>
	/// A UI element with a colour and, apart from it, a renderer colour that cross-fades move; a
	/// new cross-fade replaces a running one, and an inactive graphic takes the end value at once.
	/// </summary>
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		/// <summary>Host-facing: the renderer colour that CrossFadeAlpha and CrossFadeColor move.</summary>
		public Color canvasColor = Color.white;
		Color fadeFrom, fadeTo;
		float fadeTime, fadeLeft;
		bool fadeUnscaled;

		public bool IsActive()
		{
			return gameObject.activeInHierarchy && enabled;
		}

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			Fade(new Color(canvasColor.r, canvasColor.g, canvasColor.b, alpha), duration, ignoreTimeScale);
		}

		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			Fade(new Color(targetColor.r, targetColor.g, targetColor.b, useAlpha ? targetColor.a : canvasColor.a), duration, ignoreTimeScale);
		}

		void Fade(Color target, float duration, bool ignoreTimeScale)
		{
			fadeFrom = canvasColor;
			fadeTo = target;
			fadeTime = fadeLeft = duration;
			fadeUnscaled = ignoreTimeScale;
			if (!IsActive() || duration <= 0f)
				fadeLeft = 0f;
			if (fadeLeft == 0f)
				canvasColor = target;
		}

		internal override void Tick()
		{
			if (fadeLeft <= 0f)
				return;
			fadeLeft -= fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			canvasColor = Color.Lerp(fadeFrom, fadeTo, 1f - fadeLeft / fadeTime);
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.EventSystems
{
}

namespace UnityEngine.Serialization
{
}

namespace UnityStandardAssets.ImageEffects
{
	public class PostEffectsBase : MonoBehaviour
	{
	}

	public class ImageEffectBase : MonoBehaviour
	{
	}
}
