// Stand-in for the Unity engine's objects and components: only the members that src/ calls, and the few the player needs.
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {

		public string name;

		/// <summary>
		/// Removes the object at once and accepts only a GameObject; Unity destroys at the end of
		/// the frame and also destroys components.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject.live.Remove((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).kept = true;
		}
	}

	public class GameObject : Object {

		public static readonly List<GameObject> live = new List<GameObject>();
		public readonly List<Component> components = new List<Component>();
		public string tag;
		public bool kept;

		public GameObject(string name) {
			this.name = name;
			live.Add(this);
		}

		public GameObject gameObject {
			get { return this; }
		}

		public T GetComponent<T>() {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		/// <summary>
		/// A tag that is not defined gives null here, while Unity throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			return live.Find(g => g.tag == tag);
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {

		public static void print(object message) {
			System.Console.WriteLine(message);
		}
	}

	public class Renderer : Component {

		public Material material = new Material();
	}

	public class Material : Object {

		public Texture mainTexture;
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {

		public void PlayOneShot(AudioClip clip) {
			System.Console.WriteLine("sound " + clip.name);
		}
	}
}
