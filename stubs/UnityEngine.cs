// Stand-in for the Unity engine, which is not rebuilt here: only the members that the game's
// scripts and the host program call. It draws, plays and hears nothing; the host drives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		bool destroyed;
		public string name;
		static bool Dead(Object o) => o is null || o.destroyed;
		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object b && this == b;
		public override int GetHashCode() => base.GetHashCode();
		public static T FindObjectOfType<T>() where T : Object =>
			GameObject.Live<T>().FirstOrDefault();
		public static void Destroy(Object obj) {
			obj.destroyed = true;
			if (obj is GameObject g) { GameObject.all.Remove(g); g.components.ForEach(c => c.destroyed = true); }
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		// The components of type T on live, active objects.
		internal static IEnumerable<T> Live<T>() => all.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>();
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		public GameObject(string name) { this.name = name; all.Add(this); transform = AddComponent<Transform>(); }
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;
		// Calls the named method, private ones too, on each component, as the engine does.
		public void SendMessage(string name, object value = null) {
			foreach (var c in components.ToArray())
				c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					?.Invoke(c, value == null ? null : new[] { value });
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}
	public class MonoBehaviour : Component { }
	public class Collider : Component { public bool enabled = true; }

	public class Transform : Component {
		Vector3 angles;
		public Vector3 position;
		// Degrees in [0, 360); roll is kept but not applied to forward and up, which the scripts never roll.
		public Vector3 eulerAngles {
			get => angles;
			set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
		}
		static float Wrap(float a) => (a % 360 + 360) % 360;
		float Sin(float a) => (float)Math.Sin(a * Math.PI / 180);
		float Cos(float a) => (float)Math.Cos(a * Math.PI / 180);
		// Unity's axes: yaw 0 faces +z, yaw 90 faces +x, a positive pitch looks down.
		public Vector3 forward => new Vector3(Sin(angles.y) * Cos(angles.x), -Sin(angles.x), Cos(angles.y) * Cos(angles.x));
		public Vector3 up => new Vector3(Sin(angles.y) * Sin(angles.x), Cos(angles.x), Cos(angles.y) * Sin(angles.x));
		public void LookAt(Transform target) {
			var d = target.position - position;
			eulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI),
				(float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator /(Vector2 v, float f) => new Vector2(v.x / f, v.y / f);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
		public static Vector3 operator /(Vector3 v, float f) => new Vector3(v.x / f, v.y / f, v.z / f);
	}

	public static class Mathf { public static float Abs(float f) => Math.Abs(f); public static int Max(int a, int b) => Math.Max(a, b); }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public enum KeyCode { Space }
	public enum ForceMode { Impulse }

	public class Rigidbody : Component {
		public bool isKinematic;
		public float mass = 1;
		public Vector3 velocity;
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
	}

	public static class Physics {
		// Moves every non-kinematic body under gravity; the course's terrain is the plane y = 0.
		public static void Simulate(float step) {
			foreach (var rb in GameObject.Live<Rigidbody>()) {
				if (rb.isKinematic) continue;
				rb.velocity.y -= 9.81f * step;
				rb.transform.position += rb.velocity * step;
				if (rb.transform.position.y <= 0) { rb.transform.position.y = 0; rb.velocity = Vector3.zero; }
			}
		}
	}

	public class AnimationState { public float speed = 1; }

	// The clips are art that isn't here: each is known by name alone.
	public class Animation : Component {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string clip;
		float ends;
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
		// Play runs a clip once, one second at speed 1; CrossFade switches to a looping clip.
		public void Play(string name) { clip = name; ends = Time.time + 1 / this[name].speed; }
		public void CrossFade(string name) { clip = name; ends = float.PositiveInfinity; }
		public bool IsPlaying(string name) => clip == name && Time.time < ends;
	}

	public class AudioSource : Component {
		public float volume = 1;
		float started;
		public bool isPlaying { get; private set; }
		// Play starts the clip again from its beginning; time is how far it has played.
		public void Play() { isPlaying = true; started = Time.time; }
		public float time => Time.time - started;
	}

	public static class Time {
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Input {
		// The keyboard stand-in: the host sets the key that goes down in a frame.
		public static KeyCode? down;
		public static bool GetKeyDown(KeyCode key) => down == key;
	}

	// Kept in playerprefs.txt in the working folder, a key=value a line.
	public static class PlayerPrefs {
		const string file = "playerprefs.txt";
		static Dictionary<string, int> Load() => File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();
		public static int GetInt(string key) => Load().GetValueOrDefault(key);
		public static void SetInt(string key, int value) {
			var prefs = Load();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; }
}

namespace UnityEngine.SceneManagement {
	// The game imports this namespace and calls nothing in it.
	class SceneManager { }
}
