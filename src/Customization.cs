/*
 * Draws a millimetre or inch scale along the bottom edge of a settings screen, whose buttons
 * change the shared options in GameManager.manager.settings: day/night, unit, sound, tick
 * thickness and screen density calibration. Start copies the pixel size of one millimetre into
 * oneMM and builds two label styles from it, and every handler that changes the density repeats
 * that step so OnGUI draws with current values. After each toggle, InitSmallButtons brings the
 * button sprites back in line with the settings. Settings are saved before another scene loads or
 * the store page opens. An interstitial ad is requested in Start and shown from Update once it has
 * loaded.
 */
using UnityEngine;  
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Customization : MonoBehaviour {

	public Texture2D scaleDivision4Day;
	public Texture2D scaleDivision4Night;
	public Sprite btnDay;
	public Sprite btnNight;
	public Sprite btnMM;
	public Sprite btnInch;
	public Sprite btnSoundOn;
	public Sprite btnSoundOff;
	public Sprite btnDayEnabled;
	public Sprite btnNightEnabled;
	public Sprite btnMMEnabled;
	public Sprite btnInchEnabled;
	public Sprite btnSoundOnEnabled;
	public Sprite btnSoundOffEnabled;
	public Button buttonDay;
	public Button buttonNight;
	public Button buttonMM;
	public Button buttonInch;
	public Button buttonSoundOn;
	public Button buttonSoundOff;
	private string applicationProVersionAddress;
	/// <summary>
	/// Pixels per millimetre, copied from GameManager; every position and size in OnGUI scales from
	/// it, so it must be re-read after each SetDPI call.
	/// </summary>
	private float oneMM;
	/// <summary>
	/// CreateGUIStyle picks the largest font, capped at 64, whose six-character sample still fits
	/// in 10 mm, so the labels grow and shrink with calibration.
	/// </summary>
	private GUIStyle gsScaleDivisionBlack;
	private GUIStyle gsScaleDivisionRed;
	/// <summary>
	/// Belongs to this component instance, so it starts false on each load of the scene, which
	/// allows at most one ad per visit.
	/// </summary>
	private bool isAdShowed;

	// Use this for initialization
	private void Start () {	

		// The ad is requested only when the hits counter, which Level raises on its navigation
		// buttons, is above zero and a network is reachable.
		if (!isAdShowed && GameManager.manager.hits > 0 && Application.internetReachability != NetworkReachability.NotReachable) {
			GameManager.manager.RequestInterstitial();
		}

		oneMM = GameManager.manager.oneMM;

		//address of "Ruler&Level Pro" Application
		applicationProVersionAddress = "https://play.google.com/store/apps/details?id=com.example.RulerAndLevelPro";

		gsScaleDivisionBlack = GameManager.manager.CreateGUIStyle(Color.black, 10f * oneMM);
		gsScaleDivisionRed = GameManager.manager.CreateGUIStyle(Color.red, 10f * oneMM);

		InitSmallButtons();
	}

	private void Update () {

		// ShowInterstitial returns false until the ad has loaded, so the show is retried every
		// frame until it succeeds, and then the flag stops further attempts.
		if (!isAdShowed && GameManager.manager.hits > 0 && Application.internetReachability != NetworkReachability.NotReachable) {
			if (GameManager.manager.ShowInterstitial()) {
				isAdShowed = true;
			}
		}
	}

	/// <summary>
	/// For each of the three option pairs, the active choice gets its Enabled sprite and the other
	/// gets the plain one, so exactly one button in each pair looks selected.
	/// </summary>
	private void InitSmallButtons() {

		if (GameManager.manager.settings.isDay) {
			buttonDay.image.sprite = btnDayEnabled;
			buttonNight.image.sprite = btnNight;
		}
		else {
			buttonDay.image.sprite = btnDay;
			buttonNight.image.sprite = btnNightEnabled;
		}		
		if (GameManager.manager.settings.isInch) {
			buttonInch.image.sprite = btnInchEnabled;
			buttonMM.image.sprite = btnMM;
		}
		else {
			buttonInch.image.sprite = btnInch;
			buttonMM.image.sprite = btnMMEnabled;
		}
		if (GameManager.manager.settings.isSoundOn) {
			buttonSoundOn.image.sprite = btnSoundOnEnabled;
			buttonSoundOff.image.sprite = btnSoundOff;
		}
		else {
			buttonSoundOn.image.sprite = btnSoundOn;
			buttonSoundOff.image.sprite = btnSoundOffEnabled;
		}
	}

	/// <summary>
	/// Draws one block of ten ticks per pass: a tall numbered mark, four short ticks, a medium mark
	/// and four more short ticks. In mm mode a block is 1 cm; in inch mode a block is one inch.
	/// </summary>
	private void OnGUI() {

		int scaleNumber = 0;
		int i = 0;
		float coeff = 0;
		float offset = 0;

		// A do-while draws at least one block. The loop ends when i * oneMM reaches Screen.width,
		// checked only after each full block of ten.
		do {
			if (!GameManager.manager.settings.isInch) {
				coeff = 1f;
			}
			else {
				// 2.54 spaces the ticks 2.54 mm apart, a tenth of an inch, so ten ticks span one
				// inch.
				coeff = 2.54f;
			}

			bool day = GameManager.manager.settings.isDay;

			//Rulerlets for scale
			GUI.DrawTexture(new Rect(i * oneMM * coeff, Screen.height - 5f * oneMM, GameManager.manager.settings.scaleDivisionThickness, 5f * oneMM), day ? scaleDivision4Day : scaleDivision4Night);

			// Half-width of the label box centred on the tall mark. With oneMM = 10, single-digit
			// numbers get offset 6.67 (a 13.3 px box) and two-digit numbers get 15 (30 px).
			offset = scaleNumber < 10 ? oneMM / 3f * 2f : 2f * oneMM - oneMM / 2f;
			GUI.Label(new Rect(i * oneMM * coeff - offset, Screen.height - 9f * oneMM, 2f * offset, 7f * oneMM), scaleNumber.ToString(), day ? gsScaleDivisionBlack : gsScaleDivisionRed);
			i++;
			
			// Short ticks are 2 mm tall and all hang from the bottom edge of the screen.
			GUI.DrawTexture(new Rect(i * oneMM * coeff, Screen.height - 2f * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2f * oneMM), day ? scaleDivision4Day : scaleDivision4Night);
			i++;
			GUI.DrawTexture(new Rect(i * oneMM * coeff, Screen.height - 2f * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2f * oneMM), day ? scaleDivision4Day : scaleDivision4Night);
			i++;
			GUI.DrawTexture(new Rect(i * oneMM * coeff, Screen.height - 2f * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2f * oneMM), day ? scaleDivision4Day : scaleDivision4Night);
			i++;
			GUI.DrawTexture(new Rect(i * oneMM * coeff, Screen.height - 2f * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2f * oneMM), day ? scaleDivision4Day : scaleDivision4Night);
			i++;
			// The sixth tick of the block is 3 mm tall and marks the half-way point.
			GUI.DrawTexture(new Rect(i * oneMM * coeff, Screen.height - 3f * oneMM, GameManager.manager.settings.scaleDivisionThickness, 3f * oneMM), day ? scaleDivision4Day : scaleDivision4Night);
			i++;
			GUI.DrawTexture(new Rect(i * oneMM * coeff, Screen.height - 2f * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2f * oneMM), day ? scaleDivision4Day : scaleDivision4Night);
			i++;
			GUI.DrawTexture(new Rect(i * oneMM * coeff, Screen.height - 2f * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2f * oneMM), day ? scaleDivision4Day : scaleDivision4Night);
			i++;
			GUI.DrawTexture(new Rect(i * oneMM * coeff, Screen.height - 2f * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2f * oneMM), day ? scaleDivision4Day : scaleDivision4Night);
			i++;
			GUI.DrawTexture(new Rect(i * oneMM * coeff, Screen.height - 2f * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2f * oneMM), day ? scaleDivision4Day : scaleDivision4Night);
			i++;
			scaleNumber++;			
		} while (i * oneMM < Screen.width);
	}

	/// <summary>
	/// Only flips the flag in memory; it is written to disk when a scene change or the store button
	/// calls Save.
	/// </summary>
	private void ChangeMeasureUnit() {

		if (GameManager.manager.settings.isInch) {
			GameManager.manager.settings.isInch = false;
		}
		else {
			GameManager.manager.settings.isInch = true;
		}
	}

	private void ChangeSoundMode() {

		if (GameManager.manager.settings.isSoundOn) {
			GameManager.manager.settings.isSoundOn = false;
		}
		else {
			GameManager.manager.settings.isSoundOn = true;
		}
	}

	/// <summary>
	/// Besides the flag, the background texture is swapped at once, because the background is
	/// otherwise set only when SetBackground is called.
	/// </summary>
	private void ChangeDayNightMode() {

		if (!GameManager.manager.settings.isDay) {
			GameManager.manager.settings.isDay = true;
			GameObject.FindGameObjectWithTag("Background").gameObject.GetComponent<Renderer>().material.mainTexture = GameManager.manager.backgroundDay;
		}
		else {
			GameManager.manager.settings.isDay = false;
			GameObject.FindGameObjectWithTag("Background").gameObject.GetComponent<Renderer>().material.mainTexture = GameManager.manager.backgroundNight;
		}	
	}

	#region BUTTON ACTIONS

	/// <summary>
	/// Settings are saved first, since toggles made on this screen exist only in memory until Save
	/// runs.
	/// </summary>
	public void LevelButtonAction() {

		GameManager.manager.PlaySound();
		GameManager.manager.Save();
		SceneManager.LoadScene("Level");
	}

	public void RulerButtonAction() {

		GameManager.manager.PlaySound();
		GameManager.manager.Save();
		SceneManager.LoadScene("Ruler");
	}

	public void RemoveAdsButtonAction() {

		GameManager.manager.Save();
		GameManager.manager.PlaySound();
		Application.OpenURL(applicationProVersionAddress);
	}

	/// <summary>
	/// Order matters: InitSettings replaces and saves the settings, SetBackground and SetDPI then
	/// read the new values, and only after that can oneMM and the font styles be re-derived from
	/// the reset density.
	/// </summary>
	public void ResetToDefaultsButtonAction() {

		GameManager.manager.InitSettings();
		GameManager.manager.SetBackground();
		GameManager.manager.SetDPI();
		oneMM = GameManager.manager.oneMM;
		gsScaleDivisionBlack = GameManager.manager.CreateGUIStyle(Color.black, 10f * oneMM);
		gsScaleDivisionRed = GameManager.manager.CreateGUIStyle(Color.red, 10f * oneMM);
		InitSmallButtons();
		GameManager.manager.PlaySound();
	}

	public void DayNightButtonAction() {

		ChangeDayNightMode();
		InitSmallButtons();
		GameManager.manager.PlaySound();
	}

	public void MeasureUnitButtonAction() {

		ChangeMeasureUnit();
		InitSmallButtons();
		GameManager.manager.PlaySound();
	}

	public void SetSoungButtonAction() {

		ChangeSoundMode();
		InitSmallButtons();
		GameManager.manager.PlaySound();
	}

	/// <summary>
	/// Bounds are checked before each step, so the thickness stays between 1 and 5 pixels; the
	/// click sounds even at a limit.
	/// </summary>
	public void ScaleThicknessButtonActionMore() {

		if (GameManager.manager.settings.scaleDivisionThickness < 5) {
			GameManager.manager.settings.scaleDivisionThickness++;
		}
		GameManager.manager.PlaySound();
	}

	public void ScaleThicknessButtonActionLess() {

		if (GameManager.manager.settings.scaleDivisionThickness > 1) {
			GameManager.manager.settings.scaleDivisionThickness--;
		}
		GameManager.manager.PlaySound();
	}

	/// <summary>
	/// A customDPI of 0 means the device density is used, so the first press seeds it from
	/// Screen.dpi before scaling.
	/// </summary>
	public void RulerCalibrationButtonActionMore() {

		if (GameManager.manager.settings.customDPI == 0) {
			GameManager.manager.settings.customDPI = Screen.dpi;
		}

		// Each press grows the density by 0.2%; 240 becomes 240.48. The bound is checked before
		// the step, so the value can end slightly above 2000, for example 1999 becomes 2002.998.
		if (GameManager.manager.settings.customDPI < 2000f) {
			GameManager.manager.settings.customDPI += GameManager.manager.settings.customDPI * 0.002f;
			GameManager.manager.SetDPI();
			oneMM = GameManager.manager.oneMM;
			// Label fonts depend on oneMM, so both styles are rebuilt after the density changes.
			gsScaleDivisionBlack = GameManager.manager.CreateGUIStyle(Color.black, 10f * oneMM);
			gsScaleDivisionRed = GameManager.manager.CreateGUIStyle(Color.red, 10f * oneMM);
		}
		GameManager.manager.PlaySound();
	}

	public void RulerCalibrationButtonActionLess() {

		if (GameManager.manager.settings.customDPI == 0) {
			GameManager.manager.settings.customDPI = Screen.dpi;
		}

		// Each press shrinks the density by 0.2%. It stops once the value is at or below 50, and a
		// step taken from just above 50 can land slightly under it.
		if (GameManager.manager.settings.customDPI > 50f) {
			GameManager.manager.settings.customDPI -= GameManager.manager.settings.customDPI * 0.002f;
			GameManager.manager.SetDPI();
			oneMM = GameManager.manager.oneMM;
			gsScaleDivisionBlack = GameManager.manager.CreateGUIStyle(Color.black, 10f * oneMM);
			gsScaleDivisionRed = GameManager.manager.CreateGUIStyle(Color.red, 10f * oneMM);
		}
		GameManager.manager.PlaySound();
	}

	#endregion
}
