// Stand-in for the engine, written for this project: the built-in components the scripts use,
// and Resources loading. No rendering, sound output or rotation: each keeps the state it is given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Camera.main is the camera on the active object tagged MainCamera.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get { return Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
		}
	}

	public class Canvas : Behaviour
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		/// <summary>Host-facing: the sprite's size in world units before scaling.</summary>
		public Vector2 size = new Vector2(1f, 1f);

		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); }
		}
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
	}

	/// <summary>
	/// Plays one state at a time; its normalized time grows by scaled time x speed / clip length.
	/// </summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		/// <summary>Host-facing: the length in seconds of the clip of every state.</summary>
		public float clipLength = 1f;
		string state;
		float normalizedTime;

		public void Play(string stateName)
		{
			if (stateName != state)
				Play(stateName, 0, 0f);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			this.normalizedTime = normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { normalizedTime = normalizedTime };
		}

		internal override void Tick()
		{
			if (enabled)
				normalizedTime += Time.deltaTime * speed / clipLength;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = enabled;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			isPlaying = enabled;
		}

		/// <summary>
		/// Plays the clip on a new object at that point, so it outlives the caller; clips have no
		/// length here, so the object is removed two seconds later.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			GameObject source = new GameObject("ClipAtPoint");
			source.transform.position = position;
			source.AddComponent<AudioSource>().PlayOneShot(clip);
			Destroy(source, 2f);
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren() : new[] { this })
				p.isPlaying = true;
		}

		public void Stop()
		{
			foreach (ParticleSystem p in GetComponentsInChildren())
				p.isPlaying = false;
		}

		ParticleSystem[] GetComponentsInChildren()
		{
			return gameObject.GetComponentsInChildren<ParticleSystem>();
		}
	}

	/// <summary>
	/// A body of mass 1: falls under gravity and moves by its velocity and added forces; torque is
	/// taken but nothing rotates.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		internal Vector2 force;

		public void AddForce(Vector2 force)
		{
			this.force += force;
		}

		public void AddTorque(float torque)
		{
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		public abstract Bounds bounds { get; }

		/// <summary>
		/// The body on this object or the nearest parent.
		/// </summary>
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (t.GetComponent<Rigidbody2D>() != null)
						return t.GetComponent<Rigidbody2D>();
				}
				return null;
			}
		}

		protected Bounds Box(Vector2 localSize)
		{
			Vector3 scale = transform.lossyScale;
			return new Bounds(transform.position, new Vector3(Math.Abs(localSize.x * scale.x), Math.Abs(localSize.y * scale.y), 0f));
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		public override Bounds bounds
		{
			get { return Box(size); }
		}
	}

	/// <summary>
	/// Touches by its bounding box, as every collider here does.
	/// </summary>
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get { return Box(new Vector2(radius * 2f, radius * 2f)); }
		}
	}

	public struct ContactPoint2D
	{
		/// <summary>Points from the other collider toward this one.</summary>
		public Vector2 normal;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;

		internal Collision2D(Collider2D other, Vector2 normal)
		{
			collider = other;
			contacts = new[] { new ContactPoint2D { normal = normal } };
		}

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}
	}

	/// <summary>
	/// Loads Resources/PATH.png as a sprite and Resources/PATH.prefab as a prefab, from beside the
	/// running program; a missing asset loads as null. A prefab is one object a line: its name,
	/// then its component types, each optionally followed by member=value; two more spaces of
	/// indent make a line a child of the line above.
	/// </summary>
	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			Object asset;
			if (!loaded.TryGetValue(typeof(T).Name + path, out asset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				if (typeof(T) == typeof(Sprite) && File.Exists(file + ".png"))
					asset = new Sprite { name = Path.GetFileName(path) };
				else if (typeof(T) == typeof(GameObject) && File.Exists(file + ".prefab"))
					asset = ReadPrefab(File.ReadAllLines(file + ".prefab"));
				loaded[typeof(T).Name + path] = asset;
			}
			return asset as T;
		}

		static GameObject ReadPrefab(string[] lines)
		{
			List<KeyValuePair<int, GameObject>> open = new List<KeyValuePair<int, GameObject>>();
			foreach (string line in lines.Where(l => l.Trim().Length > 0))
			{
				int indent = line.Length - line.TrimStart().Length;
				string[] words = line.Trim().Split(' ');
				GameObject o = new GameObject(words[0], true);
				Component last = null;
				foreach (string word in words.Skip(1))
				{
					if (word.Contains("="))
						Set(last, word.Split('='));
					else
						last = o.AddComponent(typeof(Object).Assembly.GetTypes().First(t => t.Name == word && typeof(Component).IsAssignableFrom(t)));
				}
				open.RemoveAll(p => p.Key >= indent);
				if (open.Count > 0)
					o.transform.SetParent(open.Last().Value.transform, false);
				open.Add(new KeyValuePair<int, GameObject>(indent, o));
			}
			return open[0].Value;
		}

		static void Set(Component component, string[] member)
		{
			FieldInfo field = component.GetType().GetField(member[0]);
			field.SetValue(component, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, member[1]) : Convert.ChangeType(member[1], field.FieldType, CultureInfo.InvariantCulture));
		}
	}
}
