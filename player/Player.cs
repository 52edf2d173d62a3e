// The start: a console player doing the engine's part. It builds each scene from its script, runs the frames,
// takes touches, tilt, network and button presses as typed commands and prints what the screen draws.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player {

	/// <summary>
	/// Maps a scene name, as recorded by LoadScene, to a factory that adds that scene's script to
	/// the scene's new object.
	/// </summary>
	private static readonly Dictionary<string, Func<GameObject, MonoBehaviour>> scenes = new Dictionary<string, Func<GameObject, MonoBehaviour>> {
		{ "Ruler", g => g.AddComponent<Ruler>() },
		{ "Level", g => g.AddComponent<Level>() },
		{ "Settings", g => g.AddComponent<Customization>() }
	};
	/// <summary>
	/// Scripts already started: HashSet.Add returns true only on a script's first frame.
	/// </summary>
	private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
	private static MonoBehaviour script;
	private static bool isQuit;

	public static void Main(string[] args) {

		// Makes float parsing and printing use a dot whatever the machine's locale, e.g. for the
		// dpi argument 50.1.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Application.persistentDataPath = Directory.CreateDirectory(args[0]).FullName;
		if (args.Length == 4) {
			Screen.width = int.Parse(args[1]);
			Screen.height = int.Parse(args[2]);
			Screen.dpi = float.Parse(args[3]);
		}
		Application.quitting += () => isQuit = true;

		var manager = new GameObject("GameManager");
		manager.AddComponent<AudioSource>();
		Awake(manager.AddComponent<GameManager>());
		var background = new GameObject("Background") { tag = "Background" };
		background.AddComponent<Renderer>();
		UnityEngine.Object.DontDestroyOnLoad(background);
		// A scene asked for during the first frame is built at the top of the second, before any
		// command.
		Frame();
		Frame();

		string line;
		while (!isQuit && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int frames = 1;
			switch (words.FirstOrDefault()) {
				case "touch":
					// One moving touch at the given x and at mid-height (960 by default), dragging
					// sideways by the given delta for a single frame.
					Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(float.Parse(words[1]), Screen.height / 2), deltaPosition = new Vector2(float.Parse(words[2]), 0) } };
					break;
				case "tilt":
					Input.acceleration = new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]));
					break;
				case "press":
					Call(script, words[1]);
					break;
				case "net":
					Application.internetReachability = words[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
					break;
				case "frames":
					frames = int.Parse(words[1]);
					break;
				case "screen":
					// Prints before this line's frame, so it shows the previous frame's draws.
					Show();
					break;
			}
			for (int i = 0; i < frames && !isQuit; i++) {
				Frame();
			}
			Input.touches = new Touch[0];
		}
	}

	private static void Frame() {

		// Non-kept objects are dropped, then the new scene's script is awakened here and started
		// later in this same frame.
		if (SceneManager.sceneToLoad != null) {
			Console.WriteLine("scene " + SceneManager.sceneToLoad);
			GameObject.live.RemoveAll(g => !g.kept);
			script = Awake(scenes[SceneManager.sceneToLoad](new GameObject(SceneManager.sceneToLoad)));
			SceneManager.sceneToLoad = null;
		}
		// A script added during one pass is seen by the later passes of this frame, so it gets
		// Update or OnGUI before its Start in the next frame.
		foreach (MonoBehaviour behaviour in Scripts().Where(started.Add).ToList()) {
			Call(behaviour, "Start");
		}
		foreach (MonoBehaviour behaviour in Scripts()) {
			Call(behaviour, "Update");
		}
		GUI.draws.Clear();
		foreach (MonoBehaviour behaviour in Scripts()) {
			Call(behaviour, "OnGUI");
		}
	}

	private static List<MonoBehaviour> Scripts() {
		return GameObject.live.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
	}

	/// <summary>
	/// Each public field of a UnityEngine.Object type gets a new instance named after the field, so
	/// printed texture and sprite names are field names. Then Awake runs.
	/// </summary>
	private static MonoBehaviour Awake(MonoBehaviour behaviour) {

		foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType)) {
				var placeholder = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
				placeholder.name = field.Name;
				if (placeholder is Button button) {
					button.image = new Image();
				}
				field.SetValue(behaviour, placeholder);
			}
		}
		Call(behaviour, "Awake");
		return behaviour;
	}

	/// <summary>
	/// A null script or a missing method does nothing. An exception inside the method prints as
	/// "Type: message" and the run goes on.
	/// </summary>
	private static void Call(MonoBehaviour behaviour, string method) {

		try {
			behaviour?.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(behaviour, null);
		}
		catch (TargetInvocationException e) {
			Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
		}
	}

	/// <summary>
	/// Each screen starts with the background line, which the tests use to split output into
	/// screens.
	/// </summary>
	private static void Show() {

		Console.WriteLine("background " + GameObject.FindGameObjectWithTag("Background").GetComponent<Renderer>().material.mainTexture?.name);
		foreach (FieldInfo field in script?.GetType().GetFields() ?? new FieldInfo[0]) {
			if (field.GetValue(script) is Button button) {
				Console.WriteLine("button " + field.Name + " " + button.image.sprite?.name);
			}
		}
		GUI.draws.ForEach(Console.WriteLine);
	}
}
