// Stand-in for the Unity engine's device and application state: screen, network, input, time and random numbers.
using System;

namespace UnityEngine {

	public static class Screen {

		/// <summary>
		/// These can be set here; Unity's Screen reads them from the device and they are read-only.
		/// </summary>
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; } = 420;
	}

	public enum NetworkReachability {
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application {

		public static string persistentDataPath { get; set; }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static event Action quitting;

		public static void OpenURL(string url) {
			Console.WriteLine("open " + url);
		}

		public static void Quit() {
			Console.WriteLine("quit");
			quitting?.Invoke();
		}
	}

	public static class Random {

		private static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Time {

		/// <summary>
		/// Fixed per frame here; Unity measures the real time between frames.
		/// </summary>
		public static float deltaTime { get; set; } = 1f / 60f;
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {

		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static class Input {

		public static Touch[] touches { get; set; } = new Touch[0];
		public static Vector3 acceleration { get; set; } = new Vector3(0, 0, -1);

		public static int touchCount {
			get { return touches.Length; }
		}
	}
}
