using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using GoogleMobileAds.Api;

public class GameManager : MonoBehaviour {

	public static GameManager manager;
	public Settings settings;
	public AudioClip click;
	public Texture2D backgroundDay;
	public Texture2D backgroundNight;
	public int hits;
	public float oneMM;
	public float caliper1;
	public float caliper2;

	private InterstitialAd interstitial;
	private string adEvent;
	public string androidInterstitialID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	public string iosInterstitialID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";


	void Awake () {

		if (manager == null) {
			//created for the first time
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
		else {
			//destruction of twin
			Destroy(gameObject);
		}
    }

	void Start () {

		Load();
		SetBackground();
		SetDPI();

		caliper1 = Random.Range(0, Screen.width / 2 - 1);
		caliper2 = Screen.width - Random.Range(0, Screen.width / 2 - 1);
		adEvent = string.Empty;

		int randomStartTool = Random.Range(0, 2);

		//randomly select tool, if user starts application
		if (randomStartTool == 0) {
			SceneManager.LoadScene("Ruler");
		}
		else {
			SceneManager.LoadScene("Level");
		}
	}

	public void Save() {

		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + "/tools.dat");
		bf.Serialize(file, settings);
		file.Close();
	}

	public void Load() {

		if (File.Exists(Application.persistentDataPath + "/tools.dat")) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SettingsBinder();
			FileStream file = File.Open (Application.persistentDataPath + "/tools.dat", FileMode.Open);

			try {
				settings = (Settings)bf.Deserialize(file);
			}
			catch (SerializationException) {
				//an unreadable settings file is replaced by the defaults
				settings = null;
			}
			file.Close();
			if (settings == null) {
				InitSettings();
			}
		}
		else {
			//if this is the first time startup
			InitSettings();
		}
	}

	//only the settings type may be read back from the settings file
	private sealed class SettingsBinder : SerializationBinder {

		public override System.Type BindToType(string assemblyName, string typeName) {

			if (typeName == typeof(Settings).FullName) {
				return typeof(Settings);
			}
			throw new SerializationException("Unexpected type in settings file: " + typeName);
		}
	}

	public void InitSettings() {

		settings = new Settings {
			isInch = false,
			isRuler = true,
			isSoundOn = true,
			isDay = true,
			customDPI = 0,
			scaleDivisionThickness = 3
		};

		//If device doesn't have DPI, set default
		if (Screen.dpi == 0) {
			settings.customDPI = 240;
		}
		Save();
	}

	public void PlaySound() {

		if (settings.isSoundOn) {
			this.GetComponent<AudioSource>().PlayOneShot(click);
		}
	}

	public void SetBackground() {

		if (manager.settings.isDay) {
			GameObject.FindGameObjectWithTag("Background").gameObject.GetComponent<Renderer>().material.mainTexture = manager.backgroundDay;
		}
		else {
			GameObject.FindGameObjectWithTag("Background").gameObject.GetComponent<Renderer>().material.mainTexture = manager.backgroundNight;
		}
	}

	public void SetDPI() {

		if (manager.settings.customDPI == 0) {
			oneMM = 0.03937008f * Screen.dpi;
		}
		else {
			oneMM = 0.03937008f * manager.settings.customDPI;
        }
	}


	public GUIStyle CreateGUIStyle(Color color, float width) {

		var gs = new GUIStyle();
		gs.normal.textColor = color;

		int fontSize = 0;
		float measuredWidth = 0;
		string measuredText = "555555";

		for (int i = 2; i <= 64; i++) {

			fontSize = i;
			gs.fontSize = i;
			measuredWidth = gs.CalcSize(new GUIContent(measuredText)).x;
			if (measuredWidth > width) {
				i--;
				fontSize = i;
				break;
			}
		}
		gs.fontSize = fontSize;

		return gs;
	}

	public void RequestInterstitial() {

		string adUnitId;

		#if UNITY_ANDROID
			adUnitId = androidInterstitialID;
		#elif UNITY_IOS
			adUnitId = iosInterstitialID;
		#else
			adUnitId = "unexpected_platform";
		#endif

		if (interstitial != null) {
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(adUnitId);

		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.OnAdOpening += HandleInterstitialOpening;
		interstitial.OnAdClosed += HandleInterstitialClosed;
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

		//Load or reload interstitial
		interstitial.LoadAd(createAdRequest());
	}
		
	private AdRequest createAdRequest() {
		return new AdRequest.Builder().Build();
	}

	public bool ShowInterstitial() {

		bool isShowed = false;

		if (interstitial != null) {
			if (interstitial.IsLoaded()) {
				interstitial.Show();
				isShowed = true;
			}
			else {
				print("Interstitial is not ready yet.");
				adEvent = "Interstitial is not ready yet.";
				isShowed = false;
			}
		}
		return isShowed;
	}


	#region Handler for ads events

	public void HandleInterstitialLoaded(object sender, System.EventArgs args) {
	print("HandleInterstitialLoaded event received.");
	adEvent = "HandleInterstitialLoaded event received.";
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
	print("HandleInterstitialFailedToLoad event received with message: "
	                     + args.Message);
	adEvent ="HandleInterstitialFailedToLoad event received with message: "
		+ args.Message;
	}

	public void HandleInterstitialOpening(object sender, System.EventArgs args) {
	print("HandleInterstitialOpened event received");
	adEvent ="HandleInterstitialOpened event received";
	}

	public void HandleInterstitialClosed(object sender, System.EventArgs args) {
	print("HandleInterstitialClosed event received");
	adEvent ="HandleInterstitialClosed event received";
	}

	public void HandleInterstitialLeftApplication(object sender, System.EventArgs args) {
	print("HandleInterstitialLeftApplication event received");
	adEvent ="HandleInterstitialLeftApplication event received";
	}
	#endregion

}
