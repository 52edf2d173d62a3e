/*
 * Shows a bubble level: four tubes along the screen edges, with bubbles that drift toward
 * positions taken from the accelerometer. Start sizes the tubes from the screen height and centres
 * the bubbles. Update eases the bubble coordinates toward the tilt-derived target each frame, and
 * OnGUI draws tubes, centre marks, bubbles and corner pieces from those coordinates. Button
 * handlers raise the shared hits counter that gates interstitial ads, then switch scenes or save
 * and quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level : MonoBehaviour {

	public Texture2D levelTubeTop;
	public Texture2D levelBubbleTop;
	public Texture2D levelTubeBottom;
	public Texture2D levelBubbleBottom;
	public Texture2D levelTubeLeft;
	public Texture2D levelBubbleLeft;
	public Texture2D levelTubeRight;
	public Texture2D levelBubbleRight;
	public Texture2D cornerTopLeft;
	public Texture2D cornerTopRight;
	public Texture2D cornerBottomLeft;
	public Texture2D cornerBottomRight;
	public Texture2D scaleDivision4Day;
	public Texture2D scaleDivision4Night;
	private float x;
	private float y;
	/// <summary>
	/// Screen.height / 8 divides integers before the float conversion, so 1080 gives 135 and 1085
	/// also gives 135.
	/// </summary>
	private float tubeThickness;
	private float levelX;
	private float levelY;
	private bool isAdShowed;

	void Start () {

		if (!isAdShowed && GameManager.manager.hits > 0 && Application.internetReachability != NetworkReachability.NotReachable) {
			GameManager.manager.RequestInterstitial();
		}

		// Records that the level, not the ruler, is the last tool shown.
		GameManager.manager.settings.isRuler = false;

		tubeThickness = Screen.height / 8;
		levelX = Screen.width / 2 - tubeThickness / 2f;
		levelY = Screen.height / 2 - tubeThickness / 2f;
	}
	
	private void Update () {

		if (!isAdShowed && GameManager.manager.hits > 0 && Application.internetReachability != NetworkReachability.NotReachable) {
			if (GameManager.manager.ShowInterstitial()) {
				isAdShowed = true;
			}
		}

		// Normalising makes the vector length 1, so each axis lies in -1..1, and adding 1 shifts
		// it into 0..2. When the device lies flat with x near 0, the target is the screen centre.
		var dir = Input.acceleration;
		dir.Normalize();
		x = Mathf.Clamp(dir.x + 1f, 0f, 2f);
		y = Mathf.Clamp(dir.y + 1f, 0f, 2f);

		// Lerp with Time.deltaTime moves the bubble that fraction of the remaining distance each
		// frame, about 1/60 at 60 fps, which smooths sensor jitter into a slow drift.
		levelX = Mathf.Lerp(levelX, x * Screen.width / 2, Time.deltaTime);
		levelY = Mathf.Lerp(levelY, y * Screen.height / 2, Time.deltaTime);
	}

	private void OnGUI() {

		//Textures for level tubes and bubbles
		bool day = GameManager.manager.settings.isDay;

		// Each horizontal tube's top edge sits at tubeThickness / 4, from 0.75 * tubeThickness
		// minus half a tube, so the tube centres inside the 1.5-tube corner pieces.
		GUI.DrawTexture(new Rect(0, tubeThickness * 1.5f / 2 - tubeThickness / 2f,
			Screen.width, tubeThickness),
			levelTubeTop);
		// The bubble is mirrored horizontally. With width 1920, tube 135 and levelX 960, it spans
		// 892.5 to 1027.5, centred on the screen.
		GUI.DrawTexture(new Rect(Screen.width - levelX - tubeThickness / 2f, 
			tubeThickness * 1.5f / 2 - tubeThickness / 2f,
			tubeThickness, tubeThickness), levelBubbleTop);
		// The two centre marks sit 0.4 tube thicknesses left and right of the screen centre and
		// are a sixteenth of a tube wide; with a 135 px tube they are 108 px apart.
		GUI.DrawTexture(new Rect(Screen.width / 2 - tubeThickness / 2 * .8f, 
			tubeThickness * 1.5f / 2 - tubeThickness / 2f,
			tubeThickness / 16f, tubeThickness),
			day ? scaleDivision4Day : scaleDivision4Night);
		GUI.DrawTexture(new Rect(Screen.width / 2 + tubeThickness / 2 * .8f, 
			tubeThickness * 1.5f / 2 - tubeThickness / 2f,
			tubeThickness / 16f, tubeThickness),
			day ? scaleDivision4Day : scaleDivision4Night);

		GUI.DrawTexture(new Rect(0,
			Screen.height - tubeThickness * 1.5f / 2 - tubeThickness / 2,
			Screen.width, tubeThickness),
			levelTubeBottom);
		GUI.DrawTexture(new Rect(Screen.width - levelX - tubeThickness / 2f,
			Screen.height - tubeThickness * 1.5f / 2 - tubeThickness / 2,
			tubeThickness, tubeThickness), levelBubbleBottom);
		GUI.DrawTexture(new Rect(Screen.width / 2 - tubeThickness / 2 * .8f,
			Screen.height - tubeThickness * 1.5f / 2 - tubeThickness / 2,
			tubeThickness / 16f, tubeThickness),
			day ? scaleDivision4Day : scaleDivision4Night);
		GUI.DrawTexture(new Rect(Screen.width / 2 + tubeThickness / 2 * .8f,
			Screen.height - tubeThickness * 1.5f / 2 - tubeThickness / 2,
			tubeThickness / 16f, tubeThickness),
			day ? scaleDivision4Day : scaleDivision4Night);

		GUI.DrawTexture(new Rect(tubeThickness * 1.5f / 2 - tubeThickness / 2,
			0, tubeThickness, Screen.height), levelTubeLeft);
		// The side bubbles follow levelY directly, without mirroring, centred on that coordinate.
		GUI.DrawTexture(new Rect(tubeThickness * 1.5f / 2 - tubeThickness / 2,
			levelY - tubeThickness / 2f,
			tubeThickness, tubeThickness), levelBubbleLeft);
		GUI.DrawTexture(new Rect(tubeThickness * 1.5f / 2 - tubeThickness / 2,
			Screen.height / 2 - tubeThickness / 2 * 0.8f,
			tubeThickness, tubeThickness / 16f),
			day ? scaleDivision4Day : scaleDivision4Night);
		GUI.DrawTexture(new Rect(tubeThickness * 1.5f / 2 - tubeThickness / 2,
			Screen.height / 2 + tubeThickness / 2 * 0.8f,
			tubeThickness, tubeThickness / 16f),
			day ? scaleDivision4Day : scaleDivision4Night);
		
		GUI.DrawTexture(new Rect(Screen.width - tubeThickness * 1.5f / 2 - tubeThickness / 2,
			0, tubeThickness, Screen.height), levelTubeRight);
		GUI.DrawTexture(new Rect(Screen.width - tubeThickness * 1.5f / 2 - tubeThickness / 2,
			levelY - tubeThickness / 2f,
			tubeThickness, tubeThickness), levelBubbleRight);
		GUI.DrawTexture(new Rect(Screen.width - tubeThickness * 1.5f / 2 - tubeThickness / 2,
			Screen.height / 2 - tubeThickness / 2 * 0.8f,
			tubeThickness, tubeThickness / 16f),
			day ? scaleDivision4Day : scaleDivision4Night);
		GUI.DrawTexture(new Rect(Screen.width - tubeThickness * 1.5f / 2 - tubeThickness / 2,
			Screen.height / 2 + tubeThickness / 2 * 0.8f,
			tubeThickness, tubeThickness / 16f),
			day ? scaleDivision4Day : scaleDivision4Night);

		//Part for tube corners
		GUI.DrawTexture(new Rect(0, 0, tubeThickness * 1.5f, tubeThickness * 1.5f), cornerTopLeft);
		// Corners are drawn last, so they cover the tube ends underneath them.
		GUI.DrawTexture(new Rect(Screen.width - tubeThickness * 1.5f, 0, tubeThickness * 1.5f, tubeThickness * 1.5f), cornerTopRight);
		GUI.DrawTexture(new Rect(0, Screen.height - tubeThickness * 1.5f, tubeThickness * 1.5f, tubeThickness * 1.5f), cornerBottomLeft);
		GUI.DrawTexture(new Rect(Screen.width - tubeThickness * 1.5f, Screen.height - tubeThickness * 1.5f, tubeThickness * 1.5f, tubeThickness * 1.5f), cornerBottomRight);
	}

	#region BUTTON ACTIONS

	/// <summary>
	/// Raising hits lets the next scene request and show an interstitial.
	/// </summary>
	public void RulerButtonAction() {

		GameManager.manager.hits++;
		GameManager.manager.PlaySound();
		SceneManager.LoadScene("Ruler");
	}

	public void SettingsButtonAction() {

		GameManager.manager.hits++;
		GameManager.manager.PlaySound();
		SceneManager.LoadScene("Settings");
	}

	/// <summary>
	/// Settings are saved before quitting, because this path leaves no later chance to call Save.
	/// </summary>
	public void QuitButtonAction() {

		GameManager.manager.PlaySound();
		GameManager.manager.Save();
		Application.Quit();
	}

	#endregion
}
