// Stands in for the Unity engine, which can't be had here: the live scene, the frame loop that sends the
// scripts their messages, instantiation, time, input fed by the program that drives the loop, the screen,
// scene loading, PlayerPrefs kept in a file, the log and the editor's gizmos.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

	public static class Engine {
		public const float step = 0.02f;
		public static readonly List<GameObject> objects = new List<GameObject>();
		// The scenes by name, each made by the program that drives the loop.
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string scene;
		public static bool quit;
		internal static string next;
		static readonly List<GameObject> doomed = new List<GameObject>();

		public static void Load (string name) {
			foreach (GameObject g in objects.ToArray()) {
				Destroy(g);
			}
			Flush();
			scene = name;
			scenes[name]();
		}

		// A prefab is held by the scene but not in it until it is instantiated.
		public static GameObject Prefab (GameObject g) {
			g.transform.SetParent(null, false);
			Hide(g);
			return g;
		}

		static void Hide (GameObject g) {
			objects.Remove(g);
			foreach (Transform child in g.transform.children) {
				Hide(child.gameObject);
			}
		}

		// One frame, as long as one fixed step: Start for the scripts that haven't had it, FixedUpdate and the physics
		// step, Update, then what the frame destroyed; a scene it asked for is loaded and has its first frame.
		public static void Frame () {
			for (List<MonoBehaviour> fresh; (fresh = All<MonoBehaviour>().FindAll(b => !b.started)).Count > 0;) {
				foreach (MonoBehaviour b in fresh) {
					b.started = true;
					Send(b, "Start");
				}
			}
			Time.deltaTime = step;
			foreach (MonoBehaviour b in All<MonoBehaviour>().FindAll(b => b.started)) {
				Send(b, "FixedUpdate");
			}
			Physics2D.Step(step);
			foreach (MonoBehaviour b in All<MonoBehaviour>().FindAll(b => b.started)) {
				Send(b, "Update");
			}
			Gizmos.drawn.Clear();
			foreach (MonoBehaviour b in All<MonoBehaviour>()) {
				Send(b, "OnDrawGizmos");
			}
			foreach (AudioSource a in All<AudioSource>()) {
				a.Advance(step);
			}
			Input.down.Clear();
			Flush();
			if (next != null) {
				string name = next;
				next = null;
				Load(name);
				Frame();
			}
		}

		public static void Run (float seconds) {
			for (int i = 0; i < Math.Round(seconds / step) && !quit; i++) {
				Frame();
			}
		}

		public static List<T> All<T> () where T : Component {
			List<T> all = new List<T>();
			foreach (GameObject g in objects.ToArray()) {
				foreach (Component c in g.components) {
					if (c is T) {
						all.Add((T)c);
					}
				}
			}
			return all;
		}

		internal static void Send (GameObject g, string message, params object[] args) {
			foreach (Component c in g.components.ToArray()) {
				if (c is MonoBehaviour) {
					Send((MonoBehaviour)c, message, args);
				}
			}
		}

		static void Send (MonoBehaviour b, string message, params object[] args) {
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.GetParameters().Length == args.Length) {
				try {
					m.Invoke(b, args);
				} catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		// Copies the object with its children and components; each component is made anew and takes the original's
		// values, and a reference into the original points at the copy's own part.
		internal static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> parts = new Dictionary<Object, Object>();
			GameObject copy = Clone(original as GameObject ?? ((Component)original).gameObject, parts);
			foreach (KeyValuePair<Object, Object> part in parts) {
				if (part.Key is Component && !(part.Key is Transform)) {
					CopyFields((Component)part.Key, (Component)part.Value, parts);
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return parts[original];
		}

		static GameObject Clone (GameObject original, Dictionary<Object, Object> parts) {
			GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.tag = original.tag;
			copy.transform.CopyLocal(original.transform);
			parts[original] = copy;
			parts[original.transform] = copy.transform;
			foreach (Component c in original.components) {
				if (!(c is Transform)) {
					parts[c] = copy.AddComponent(c.GetType());
				}
			}
			foreach (Transform child in original.transform.children) {
				Clone(child.gameObject, parts).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		// Values, strings, objects and arrays are copied, as Unity copies what it serializes; other references stay the new component's own.
		static void CopyFields (Component from, Component to, Dictionary<Object, Object> parts) {
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(from);
					if (value is Array) {
						Array a = (Array)((Array)value).Clone();
						for (int i = 0; i < a.Length; i++) {
							a.SetValue(Part(a.GetValue(i), parts), i);
						}
						value = a;
					} else if (value != null && !(value is Object) && !(value is string) && !f.FieldType.IsValueType) {
						continue;
					}
					f.SetValue(to, Part(value, parts));
				}
			}
		}

		static object Part (object value, Dictionary<Object, Object> parts) {
			Object copy;
			return value is Object && parts.TryGetValue((Object)value, out copy) ? copy : value;
		}

		internal static void Destroy (GameObject g) {
			if (g != null && !doomed.Contains(g)) {
				doomed.Add(g);
			}
		}

		static void Flush () {
			while (doomed.Count > 0) {
				GameObject g = doomed[0];
				doomed.RemoveAt(0);
				Remove(g);
			}
		}

		static void Remove (GameObject g) {
			if (g.destroyed) {
				return;
			}
			foreach (Transform child in g.transform.children.ToArray()) {
				Remove(child.gameObject);
			}
			g.destroyed = true;
			objects.Remove(g);
			g.transform.SetParent(null);
			Send(g, "OnDisable");
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode {
		Escape, R, Space, O, P, L, LeftArrow, RightArrow
	}

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown (KeyCode key) { return down.Contains(key); }
		public static bool GetKey (KeyCode key) { return held.Contains(key) || down.Contains(key); }

		// The arrow keys drive the Horizontal axis.
		public static float GetAxis (string axis) {
			if (axis != "Horizontal") {
				throw new ArgumentException("Input axis " + axis + " is not set up");
			}
			return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
		}

		// A key pressed is down for the next frame; a key held stays down until it is let go.
		public static void Press (KeyCode key) { down.Add(key); }

		public static void Hold (KeyCode key, bool on) {
			if (on) {
				held.Add(key);
				down.Add(key);
			} else {
				held.Remove(key);
			}
		}
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Application {
		public static void LoadLevel (string name) { Engine.next = name; }
		public static void Quit () { Engine.quit = true; }
	}

	// Kept in a file, a line a key: the key, a tab, then i or s for the type and the value.
	public static class PlayerPrefs {
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		public static string path { get; private set; }

		public static void Open (string file) {
			path = file;
			values.Clear();
			if (File.Exists(file)) {
				foreach (string line in File.ReadAllLines(file)) {
					string[] kv = line.Split('\t');
					values[kv[0]] = kv[1];
				}
			}
		}

		public static int GetInt (string key) { return Get(key, 'i') == null ? 0 : int.Parse(Get(key, 'i')); }
		public static string GetString (string key) { return Get(key, 's') ?? string.Empty; }
		public static void SetInt (string key, int value) { Set(key, "i" + value); }
		public static void SetString (string key, string value) { Set(key, "s" + value); }

		static string Get (string key, char type) {
			string v;
			return values.TryGetValue(key, out v) && v[0] == type ? v.Substring(1) : null;
		}

		static void Set (string key, string value) {
			values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) {
				lines.Add(kv.Key + "\t" + kv.Value);
			}
			File.WriteAllLines(path, lines);
		}
	}

	public static class Debug {
		public static void Log (object message) { Console.Error.WriteLine(message); }
	}

	// The editor's icons drawn in the last frame.
	public static class Gizmos {
		public static readonly List<KeyValuePair<Vector3, string>> drawn = new List<KeyValuePair<Vector3, string>>();

		public static void DrawIcon (Vector3 center, string name) { drawn.Add(new KeyValuePair<Vector3, string>(center, name)); }
	}
}
