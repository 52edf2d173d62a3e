/*
 * Runs the built player as a separate dotnet process for each scenario, writing commands to its
 * input and checking the lines it prints. xUnit makes a new instance for each test, so each test
 * has its own temporary data folder, where tools.dat carries settings from one run to the next
 * until Dispose deletes it. Screens cuts the output into screen dumps, Draw picks one draw line by
 * prefix and index and splits it into words, and At parses one word. A texture line reads kind,
 * name, x, y, width, height.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class PlayerTests : IDisposable {

	/// <summary>
	/// Most runs begin here: the network goes off, then the settings button is pressed on whichever
	/// scene opened.
	/// </summary>
	private const string ToSettings = "net off\npress SettingsButtonAction\n";
	private readonly string dir = Directory.CreateTempSubdirectory().FullName;

	public void Dispose() {
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// A serializable type other than Settings, used to make a readable file of the wrong type.
	/// </summary>
	[Serializable]
	public class Intruder {
	}

	/// <summary>
	/// Closing input ends the player's read loop; output is read to the end before waiting, so a
	/// full pipe cannot stall either process.
	/// </summary>
	private string[] Run(string input, params string[] screen) {

		var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "player.dll"));
		start.ArgumentList.Add(dir);
		screen.ToList().ForEach(start.ArgumentList.Add);
		using (Process player = Process.Start(start)) {
			player.StandardInput.Write(input);
			player.StandardInput.Close();
			string output = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			return output.Split('\n', StringSplitOptions.RemoveEmptyEntries);
		}
	}

	private static string[][] Screens(string[] output) {
		// Each piece starts at a "background " line, and text before the first one is dropped.
		return string.Join("\n", output).Split("background ").Skip(1).Select(s => ("background " + s).Split('\n')).ToArray();
	}

	private static string[] Draw(string[] screen, string start, int index = 0) {
		return screen.Where(l => l.StartsWith(start)).ElementAt(index).Split(' ');
	}

	private static float At(string[] draw, int word) {
		return float.Parse(draw[word]);
	}

	private Settings Saved() {
		using (FileStream file = File.OpenRead(Path.Combine(dir, "tools.dat"))) {
			return (Settings)new BinaryFormatter().Deserialize(file);
		}
	}

	[Fact]
	public void StartMakesDefaultsReadsThemBackAndReplacesAnUnreadableFile() {

		string[] output = Run("screen\n");
		Assert.Contains(output[0], new[] { "scene Ruler", "scene Level" });
		Assert.Contains("background backgroundDay", output);
		Settings settings = Saved();
		Assert.True(settings.isDay && settings.isSoundOn && !settings.isInch);
		Assert.Equal(0f, settings.customDPI);
		Assert.Equal(3, settings.scaleDivisionThickness);

		Run(ToSettings + "press DayNightButtonAction\npress RulerButtonAction\n");
		Assert.Contains("background backgroundNight", Run("screen\n"));

		byte[] saved = File.ReadAllBytes(Path.Combine(dir, "tools.dat"));
		// A file cut in half is replaced by the defaults, so the screen shows day again.
		File.WriteAllBytes(Path.Combine(dir, "tools.dat"), saved.Take(saved.Length / 2).ToArray());
		Assert.Contains("background backgroundDay", Run("screen\n"));
		Assert.True(Saved().isDay);

		File.Delete(Path.Combine(dir, "tools.dat"));
		// With no commands and a dpi of 0, a fresh file stores 240 as customDPI, where the default
		// 420 dpi stores 0.
		Run("", "1080", "1920", "0");
		Assert.Equal(240f, Saved().customDPI);

		using (FileStream file = File.Create(Path.Combine(dir, "tools.dat"))) {
			new BinaryFormatter().Serialize(file, new Intruder());
		}
		// A readable file of the wrong type also falls back to the defaults.
		Assert.Contains(Run("screen\n")[0], new[] { "scene Ruler", "scene Level" });
		Assert.Equal(0f, Saved().customDPI);
	}

	[Fact]
	public void RulerCalipersFollowTheirHalfAndReadInMillimetresOrInches() {

		// The screens are: on the ruler; after a +1 drag on the left half (x 100 of 1080); after a
		// −1 drag on the right (x 900); after a −2000 drag on the left; then in inches.
		string[][] screens = Screens(Run(ToSettings + "press RulerButtonAction\nscreen\ntouch 100 1\nscreen\ntouch 900 -1\nscreen\ntouch 100 -2000\nscreen\n"
			+ "press SettingsButtonAction\npress MeasureUnitButtonAction\npress RulerButtonAction\nscreen\n"));
		// Pixels per millimetre at the stub's 420 dpi: 0.03937008 inch × 420 ≈ 16.54.
		float oneMM = 0.03937008f * 420;
		float[] caliper1 = screens.Select(s => At(Draw(s, "texture"), 2)).ToArray();
		float[] caliper2 = screens.Select(s => At(Draw(s, "texture", 1), 2)).ToArray();
		float[] reading = screens.Select(s => At(Draw(s, "label"), 1)).ToArray();

		// A drag of 1 px moves that half's caliper by a fifteenth of a millimetre, about 1.10 px,
		// and each of these inward drags shortens the reading by 1/15 mm.
		Assert.Equal(caliper1[0] + oneMM / 15, caliper1[1], 0.01f);
		Assert.Equal(caliper2[0], caliper2[1]);
		Assert.Equal(reading[0] - 1 / 15f, reading[1], 0.001f);
		Assert.Equal(caliper2[1] - oneMM / 15, caliper2[2], 0.01f);
		Assert.Equal(reading[1] - 1 / 15f, reading[2], 0.001f);
		// A drag reaching far past the screen edge leaves the reading unchanged.
		Assert.Equal(reading[2], reading[3]);
		Assert.Equal(reading[3] / 25.4f, reading[4], 0.001f);
		Assert.Equal("RGBA(0,0,0,1)", Draw(screens[0], "label")[6]);
	}

	[Fact]
	public void LevelBubblesMoveTowardTheRaisedSide() {

		string[][] screens = Screens(Run(ToSettings + "press LevelButtonAction\nframes 300\nscreen\ntilt 1 -1 -1\nframes 120\nscreen\n"));
		// After the tilt, the top bubble's x and the left bubble's y each fall by more than 100
		// px.
		Assert.True(At(Draw(screens[1], "texture levelBubbleTop"), 2) < At(Draw(screens[0], "texture levelBubbleTop"), 2) - 100);
		Assert.True(At(Draw(screens[1], "texture levelBubbleLeft"), 3) < At(Draw(screens[0], "texture levelBubbleLeft"), 3) - 100);
	}

	[Fact]
	public void SettingsChangeWhatTheScreenShowsWithinBounds() {

		string[][] screens = Screens(Run(ToSettings + "screen\npress DayNightButtonAction\npress MeasureUnitButtonAction\npress SetSoungButtonAction\n"
			+ "press ScaleThicknessButtonActionMore\npress ScaleThicknessButtonActionMore\npress ScaleThicknessButtonActionMore\nscreen\n"
			+ "press ScaleThicknessButtonActionLess\npress ScaleThicknessButtonActionLess\npress ScaleThicknessButtonActionLess\npress ScaleThicknessButtonActionLess\n"
			+ "press ScaleThicknessButtonActionLess\npress MeasureUnitButtonAction\npress RulerCalibrationButtonActionMore\nscreen\n"
			+ "press ResetToDefaultsButtonAction\nscreen\n"));
		float oneMM = 0.03937008f * 420;

		Assert.Equal(new[] { "background backgroundDay", "button buttonDay btnDayEnabled", "button buttonNight btnNight", "button buttonMM btnMMEnabled",
			"button buttonInch btnInch", "button buttonSoundOn btnSoundOnEnabled", "button buttonSoundOff btnSoundOff" }, screens[0].Take(7));
		// The first mark at 420 dpi has x 0, width 3 (the default thickness) and height 82.68 = 5
		// × 16.54 px, so y = 1920 − 82.68 = 1837.32.
		Assert.Equal(new[] { "texture", "scaleDivision4Day", "0", "1837.32", "3", "82.68" }, Draw(screens[0], "texture"));
		Assert.Equal(oneMM, At(Draw(screens[0], "texture", 1), 2), 0.01f);

		Assert.Equal(new[] { "background backgroundNight", "button buttonDay btnDay", "button buttonNight btnNightEnabled", "button buttonMM btnMM",
			"button buttonInch btnInchEnabled", "button buttonSoundOn btnSoundOn", "button buttonSoundOff btnSoundOffEnabled" }, screens[1].Take(7));
		Assert.Equal(new[] { "texture", "scaleDivision4Night", "0", "1837.32", "5", "82.68" }, Draw(screens[1], "texture"));
		// In inches the marks are a tenth of an inch, 2.54 mm, apart.
		Assert.Equal(2.54f * oneMM, At(Draw(screens[1], "texture", 1), 2), 0.01f);
		Assert.Equal("RGBA(1,0,0,1)", Draw(screens[1], "label")[6]);

		// Thickness stops at 5 after three raises from 3, and at 1 after five drops.
		Assert.Equal(1f, At(Draw(screens[2], "texture"), 4));
		// One calibration raise scales the mark step by 1.002.
		Assert.Equal(oneMM * 1.002f, At(Draw(screens[2], "texture", 1), 2), 0.01f);

		// Reset restores the background, the first five buttons and the label of the default
		// screen.
		Assert.Equal(screens[0].Take(6), screens[3].Take(6));
		Assert.Equal(Draw(screens[0], "label"), Draw(screens[3], "label"));

		screens = Screens(Run(ToSettings + "press RulerCalibrationButtonActionLess\nscreen\npress RulerCalibrationButtonActionLess\nscreen\n", "1080", "1920", "50.1"));
		// At 50.1 dpi one Less press gives a step of 0.03937008 × 50.1 × 0.998 ≈ 1.9685 px, so the
		// mark at index 100 sits near 196.85. A second press draws the same.
		Assert.Equal(0.03937008f * 50.1f * 0.998f * 100, At(Draw(screens[0], "texture", 100), 2), 0.01f);
		Assert.Equal(Draw(screens[0], "texture", 100), Draw(screens[1], "texture", 100));
	}

	[Fact]
	public void ButtonsMoveBetweenScenesAndQuitSaves() {

		string[] output = Run(ToSettings + "press LevelButtonAction\npress RulerButtonAction\npress LevelButtonAction\npress SettingsButtonAction\npress RulerButtonAction\n");
		Assert.Equal(new[] { "scene Settings", "scene Level", "scene Ruler", "scene Level", "scene Settings", "scene Ruler" }, output.Where(l => l.StartsWith("scene")).Skip(1));

		File.SetLastWriteTimeUtc(Path.Combine(dir, "tools.dat"), new DateTime(2000, 1, 1));
		// Quitting ends the read loop, so the screen command after it prints nothing.
		Assert.Equal("quit", Run("press QuitButtonAction\nscreen\n").Last());
		Assert.True(File.GetLastWriteTimeUtc(Path.Combine(dir, "tools.dat")).Year > 2000);
	}

	[Fact]
	public void ClickSoundsOnlyWhileSoundIsOn() {

		string[] output = Run(ToSettings + "press SetSoungButtonAction\npress LevelButtonAction\npress SettingsButtonAction\n");
		// Only one click appears in the whole run, even though two scene changes follow switching
		// the sound off.
		Assert.Single(output, "sound click");
	}

	[Fact]
	public void InterstitialIsShownOnceAfterAMoveWithTheNetworkOn() {

		string[] output = Run("press SettingsButtonAction\nframes 10\nnet off\npress LevelButtonAction\nframes 10\n");
		Assert.Equal(new[] { "HandleInterstitialLoaded event received.", "HandleInterstitialOpened event received", "HandleInterstitialClosed event received" },
			output.Where(l => l.StartsWith("HandleInterstitial")));
		// The network was still on when the settings scene was built, and the ad loads right then.
		Assert.Equal("scene Settings", output[Array.IndexOf(output, "HandleInterstitialLoaded event received.") - 1]);
	}

	[Fact]
	public void RemoveAdsSavesClicksAndOpensTheStore() {

		Run("");
		File.SetLastWriteTimeUtc(Path.Combine(dir, "tools.dat"), new DateTime(2000, 1, 1));
		string[] output = Run(ToSettings + "press RemoveAdsButtonAction\n");
		Assert.Equal(new[] { "sound click", "open https://play.google.com/store/apps/details?id=com.example.RulerAndLevelPro" }, output.TakeLast(2));
		Assert.True(File.GetLastWriteTimeUtc(Path.Combine(dir, "tools.dat")).Year > 2000);
	}
}
