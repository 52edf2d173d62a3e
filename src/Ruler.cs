/*
 * Draws an on-screen ruler with two draggable caliper lines and prints the distance between them
 * in millimetres or inches. Start caches the pixels-per-millimetre factor from GameManager.manager
 * and builds the label styles that OnGUI uses. Update tries to show an interstitial once the
 * counter of navigation presses is above zero, and it moves the calipers with horizontal touch
 * drags. OnGUI redraws the scale, calipers and readout on every GUI event. Caliper positions are
 * stored on GameManager.manager, not in this component, and the button handlers count presses,
 * play a sound and switch scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ruler : MonoBehaviour
{
    /// <summary>
    /// The day texture is used when settings.isDay is true and the night texture otherwise; the
    /// same texture draws ticks, caliper lines and markers.
    /// </summary>
    public Texture2D scaleDivision4Day;
    public Texture2D scaleDivision4Night;
    /// <summary>
    /// Pixels per millimetre, copied once in Start, so a later change to GameManager.manager.oneMM
    /// is not seen here; every position and size below is scaled by it.
    /// </summary>
    private float oneMM;
    /// <summary>
    /// Black styles are used by day and red styles by night; scale numbers use 10 * oneMM and the
    /// caliper readout uses 7 * oneMM.
    /// </summary>
    private GUIStyle gsScaleDivisionBlack;
    private GUIStyle gsScaleDivisionRed;
    private GUIStyle gsCaliperBlack;
    private GUIStyle gsCaliperRed;
    /// <summary>
    /// Set once ShowInterstitial returns true and never reset here, so each instance of this
    /// component shows at most one interstitial.
    /// </summary>
    private bool isAdShowed;

    // Use this for initialization
    void Start()
    {
        // While hits is 0 nothing is requested; the Level and Settings buttons raise it.
        if (!isAdShowed && GameManager.manager.hits > 0 && Application.internetReachability != NetworkReachability.NotReachable)
        {
            GameManager.manager.RequestInterstitial();
        }
        GameManager.manager.settings.isRuler = true;
        oneMM = GameManager.manager.oneMM;
        gsScaleDivisionBlack = GameManager.manager.CreateGUIStyle(Color.black, 10 * oneMM);
        gsScaleDivisionRed = GameManager.manager.CreateGUIStyle(Color.red, 10 * oneMM);
        gsCaliperBlack = GameManager.manager.CreateGUIStyle(Color.black, 7 * oneMM);
        gsCaliperRed = GameManager.manager.CreateGUIStyle(Color.red, 7 * oneMM);
    }

    // Update is called once per frame
    void Update()
    {
        // Short-circuiting means ShowInterstitial runs only when the other checks pass, and it is
        // retried every frame until it returns true.
        if (!isAdShowed && GameManager.manager.hits > 0 && Application.internetReachability != NetworkReachability.NotReachable && GameManager.manager.ShowInterstitial())
        {
            isAdShowed = true;
        }
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                // Handle finger movements based on touch phase.
                switch (touch.phase)
                {
                    case TouchPhase.Moved:
                        // Horizontal finger movement is scaled by oneMM / 15; with oneMM = 10, a
                        // 30-pixel move gives 30 / 15 * 10 = 20 pixels.
                        float drag = touch.deltaPosition.x / 15.0f * oneMM;
                        // Touches in the left half move caliper1, and touches in the right half
                        // move caliper2, including a touch exactly at the middle. Screen.width / 2
                        // is integer division, so a width of 1081 gives 540.
                        if (touch.position.x > 0 && touch.position.x < Screen.width / 2)
                        {
                            // A drag is applied only if the result stays strictly inside (0,
                            // width/2); an overshooting drag is dropped whole, not clamped, so the
                            // line can stop short of the edge.
                            if (GameManager.manager.caliper1 + drag > 0 && GameManager.manager.caliper1 + drag < Screen.width / 2)
                            {
                                GameManager.manager.caliper1 += drag;
                            }
                        }
                        else
                        {
                            // Keeps caliper2 strictly between the middle and the right edge, so as
                            // long as both calipers start in their own halves, caliper2 stays
                            // greater than caliper1.
                            if (GameManager.manager.caliper2 + drag > Screen.width / 2 && GameManager.manager.caliper2 + drag < Screen.width)
                            {
                                GameManager.manager.caliper2 += drag;
                            }
                        }
                        break;
                }
            }
        }
    }

    void OnGUI()
    {
        bool isDay = GameManager.manager.settings.isDay;
        float deepInMM = 0;
        // deepInMM is millimetres per scale unit: 1 in metric mode, 2.54 in inch mode, where one
        // unit is a tenth of an inch.
        if (!GameManager.manager.settings.isInch)
        {
            deepInMM = 1;
        }
        else
        {
            deepInMM = 2.54f;
        }
        // Full-height vertical lines at each caliper position.
        GUI.DrawTexture(new Rect(GameManager.manager.caliper1, 0, GameManager.manager.settings.scaleDivisionThickness, Screen.height), isDay ? scaleDivision4Day : scaleDivision4Night);
        GUI.DrawTexture(new Rect(GameManager.manager.caliper2, 0, GameManager.manager.settings.scaleDivisionThickness, Screen.height), isDay ? scaleDivision4Day : scaleDivision4Night);

        // Horizontal bars join the calipers, 8.5 mm below the top and 9.5 mm above the bottom.
        GUI.DrawTexture(new Rect(GameManager.manager.caliper1, 8.5f * oneMM, GameManager.manager.caliper2 - GameManager.manager.caliper1, GameManager.manager.settings.scaleDivisionThickness), isDay ? scaleDivision4Day : scaleDivision4Night);
        GUI.DrawTexture(new Rect(GameManager.manager.caliper1, Screen.height - 9.5f * oneMM, GameManager.manager.caliper2 - GameManager.manager.caliper1, GameManager.manager.settings.scaleDivisionThickness), isDay ? scaleDivision4Day : scaleDivision4Night);
        // Squares three thicknesses wide are shifted back by one thickness, so each one-thickness
        // line sits in the middle third of its marker.
        GUI.DrawTexture(new Rect(GameManager.manager.caliper1 - GameManager.manager.settings.scaleDivisionThickness, 8.5f * oneMM - GameManager.manager.settings.scaleDivisionThickness, GameManager.manager.settings.scaleDivisionThickness * 3, GameManager.manager.settings.scaleDivisionThickness * 3), isDay ? scaleDivision4Day : scaleDivision4Night);
        GUI.DrawTexture(new Rect(GameManager.manager.caliper1 - GameManager.manager.settings.scaleDivisionThickness, Screen.height - 9.5f * oneMM - GameManager.manager.settings.scaleDivisionThickness, GameManager.manager.settings.scaleDivisionThickness * 3, GameManager.manager.settings.scaleDivisionThickness * 3), isDay ? scaleDivision4Day : scaleDivision4Night);
        GUI.DrawTexture(new Rect(GameManager.manager.caliper2 - GameManager.manager.settings.scaleDivisionThickness, 8.5f * oneMM - GameManager.manager.settings.scaleDivisionThickness, GameManager.manager.settings.scaleDivisionThickness * 3, GameManager.manager.settings.scaleDivisionThickness * 3), isDay ? scaleDivision4Day : scaleDivision4Night);
        GUI.DrawTexture(new Rect(GameManager.manager.caliper2 - GameManager.manager.settings.scaleDivisionThickness, Screen.height - 9.5f * oneMM - GameManager.manager.settings.scaleDivisionThickness, GameManager.manager.settings.scaleDivisionThickness * 3, GameManager.manager.settings.scaleDivisionThickness * 3), isDay ? scaleDivision4Day : scaleDivision4Night);
        // Example with oneMM = 10: in metric mode a 250-pixel gap gives 250 / 10 / 1 = 25 mm; in
        // inch mode a 254-pixel gap gives 254 / 10 / 2.54 = 10 tenths, and dividing by 10 below
        // gives 1 inch.
        float result = (GameManager.manager.caliper2 - GameManager.manager.caliper1) / oneMM / deepInMM;
        if (GameManager.manager.settings.isInch)
        {
            result = result / 10;
        }
        // The same reading is drawn below the top bar and mirrored above the bottom bar.
        GUI.Label(new Rect(Screen.width / 2 - 3 * oneMM, 9 * oneMM, 4 * oneMM, 4 * oneMM), result.ToString(), isDay ? gsCaliperBlack : gsCaliperRed);
        GUI.Label(new Rect(Screen.width / 2 - 3 * oneMM, Screen.height - 12 * oneMM, 4 * oneMM, 4 * oneMM), result.ToString(), isDay ? gsCaliperBlack : gsCaliperRed);
        // i counts unit ticks and j counts labelled groups; each pass draws ticks i to i+9 and
        // writes j at the first of them, so label j marks 10*j units, which is centimetres in
        // metric mode and whole inches in inch mode.
        int j = 0;
        int i = 0;
        float deltaX = 0;
        // The do-while draws at least one group. The exit check runs only after a whole group of
        // ten and leaves out deepInMM, so in inch mode the last ticks fall past the right edge,
        // off screen.
        do
        {
            // Labelled ticks are 5 mm tall at the top and mirrored at the bottom.
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, 0, GameManager.manager.settings.scaleDivisionThickness, 5 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, Screen.height - 5 * oneMM, GameManager.manager.settings.scaleDivisionThickness, 5 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            // deltaX is half the label width, so the number is centred on its tick: 2/3 mm for one
            // digit and 1.5 mm from 10 on; with oneMM = 10 that is about 6.7 or 15 pixels.
            deltaX = j < 10 ? oneMM / 3 * 2 : 2 * oneMM - oneMM / 2;
            GUI.Label(new Rect(i * oneMM * deepInMM - deltaX, 5 * oneMM, 2 * deltaX, 7 * oneMM), j.ToString(), isDay ? gsScaleDivisionBlack : gsScaleDivisionRed);
            GUI.Label(new Rect(i * oneMM * deepInMM - deltaX, Screen.height - 9 * oneMM, 2 * deltaX, 7 * oneMM), j.ToString(), isDay ? gsScaleDivisionBlack : gsScaleDivisionRed);
            i++;
            // Plain unit ticks are 2 mm tall.
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, 0, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, Screen.height - 2 * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            i++;
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, 0, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, Screen.height - 2 * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            i++;
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, 0, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, Screen.height - 2 * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            i++;
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, 0, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, Screen.height - 2 * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            i++;
            // The fifth tick after the label is 3 mm tall and marks the half-way point of the
            // group.
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, 0, GameManager.manager.settings.scaleDivisionThickness, 3 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, Screen.height - 3 * oneMM, GameManager.manager.settings.scaleDivisionThickness, 3 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            i++;
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, 0, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, Screen.height - 2 * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            i++;
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, 0, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, Screen.height - 2 * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            i++;
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, 0, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, Screen.height - 2 * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            i++;
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, 0, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            GUI.DrawTexture(new Rect(i * oneMM * deepInMM, Screen.height - 2 * oneMM, GameManager.manager.settings.scaleDivisionThickness, 2 * oneMM), isDay ? scaleDivision4Day : scaleDivision4Night);
            i++;
            // j advances once per group of ten ticks.
            j++;
        }
        while (i * oneMM < Screen.width);
    }

    // Changes scene in press on button
    public void LevelButtonAction()
    {
        // Raising hits lets the next ruler visit request and show an interstitial.
        GameManager.manager.hits++;
        GameManager.manager.PlaySound();
        SceneManager.LoadScene("Level");
    }

    // Changes scene in press on button
    public void SettingsButtonAction()
    {
        GameManager.manager.hits++;
        GameManager.manager.PlaySound();
        SceneManager.LoadScene("Settings");
    }

    /// <summary>
    /// Quitting does not count toward hits.
    /// </summary>
    public void QuitButtonAction()
    {
        GameManager.manager.PlaySound();
        // Preferences are saved before Application.Quit ends the app.
        GameManager.manager.Save();
        Application.Quit();
    }
}
