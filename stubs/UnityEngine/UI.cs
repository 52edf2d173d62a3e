// Stand-in for the Unity engine's UI buttons and images, and its scene manager, which records the scene asked for.
namespace UnityEngine.UI {

	public class Image : Component {

		public Sprite sprite;
	}

	public class Button : Component {

		public Image image;
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {

		public static string sceneToLoad;

		public static void LoadScene(string sceneName) {
			sceneToLoad = sceneName;
		}
	}
}
