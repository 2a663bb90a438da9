// Stands in for the Unity engine, which can't be had here: objects of the live scene, their components and
// transforms, the camera, sprites and silent audio. A child follows its parent's position and turn, not its
// scale.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		internal virtual bool Destroyed { get { return destroyed; } }

		// A destroyed object tests false, as in Unity.
		public static implicit operator bool (Object o) { return !ReferenceEquals(o, null) && !o.Destroyed; }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }

		// Only whole objects are destroyed, at the end of the frame.
		public static void Destroy (Object obj) { Engine.Destroy(obj as GameObject); }
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		// A new object is live in the scene; the types name its components, RectTransform among them for UI.
		public GameObject (string name, params Type[] types) {
			this.name = name;
			transform = (Transform)AddComponent(Array.IndexOf(types, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
			foreach (Type t in types) {
				if (t != typeof(RectTransform)) {
					AddComponent(t);
				}
			}
			Engine.objects.Add(this);
		}

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components) {
				if (c is T) {
					return (T)c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T> () where T : Component {
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.children.Count; i++) {
				found = transform.children[i].gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public static GameObject Find (string name) { return Engine.objects.Find(g => g.name == name); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		internal override bool Destroyed { get { return gameObject.destroyed; } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T> () where T : Component { return gameObject.GetComponentInChildren<T>(); }
	}

	// Start, Update, FixedUpdate and the other messages are found by name and sent by the engine.
	public class MonoBehaviour : Component {
		internal bool started;
	}

	public class Transform : Component {
		private Vector3 local;
		private Vector3 localEuler;
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent { get { return parentTransform; } }

		public Vector3 localPosition {
			get { return local; }
			set { local = value; }
		}

		public Vector3 position {
			get { return parentTransform == null ? local : parentTransform.position + Turn(local, parentTransform.eulerAngles.z); }
			set { local = parentTransform == null ? value : Turn(value - parentTransform.position, -parentTransform.eulerAngles.z); }
		}

		public Vector3 eulerAngles {
			get { return parentTransform == null ? localEuler : Quaternion.Euler(parentTransform.eulerAngles + localEuler).eulerAngles; }
			set { localEuler = Quaternion.Euler(parentTransform == null ? value : value - parentTransform.eulerAngles).eulerAngles; }
		}

		public Quaternion rotation {
			get { return Quaternion.Euler(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		public void SetParent (Transform p, bool worldPositionStays = true) {
			Vector3 pos = position;
			Vector3 euler = eulerAngles;
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = p;
			if (p != null) {
				p.children.Add(this);
			}
			if (worldPositionStays) {
				position = pos;
				eulerAngles = euler;
			}
		}

		public Transform FindChild (string n) { return children.Find(c => c.gameObject.name == n); }

		internal void CopyLocal (Transform from) {
			local = from.local;
			localEuler = from.localEuler;
			localScale = from.localScale;
		}

		static Vector3 Turn (Vector3 v, float degrees) {
			double r = degrees * Math.PI / 180;
			return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
		}
	}

	public class RectTransform : Transform {
	}

	public class Camera : Component {
		public float orthographicSize = 5;

		// The camera of the live object tagged MainCamera.
		public static Camera main {
			get {
				GameObject g = Engine.objects.Find(o => o.tag == "MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
	}

	public class Sprite : Object {
		public Vector2 size;

		public Sprite (string name, float width, float height) {
			this.name = name;
			size = new Vector2(width, height);
		}
	}

	public class Renderer : Component {
		// The box of the sprite, scaled; a renderer with no sprite has no size.
		public Bounds bounds {
			get {
				SpriteRenderer s = this as SpriteRenderer;
				Vector2 size = s != null && s.sprite != null ? s.sprite.size : Vector2.zero;
				return new Bounds { size = new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, 0) };
			}
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	// A clip has a length and no sound.
	public class AudioClip : Object {
		public float length;

		public AudioClip (string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		private bool playing;
		private bool oneShot;
		private float time;

		public bool isPlaying { get { return playing; } }

		public void Play () {
			playing = true;
			time = 0;
		}

		public void Stop () { playing = false; }

		// As in Unity, a temporary object plays the clip once and goes when it ends.
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			GameObject g = new GameObject("One shot audio");
			g.transform.position = position;
			AudioSource s = g.AddComponent<AudioSource>();
			s.clip = clip;
			s.oneShot = true;
			s.Play();
		}

		internal void Advance (float delta) {
			time += delta;
			if (playing && !loop && (clip == null || time >= clip.length)) {
				playing = false;
				if (oneShot) {
					Destroy(gameObject);
				}
			}
		}
	}
}
