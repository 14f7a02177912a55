/*
 * Draws the in-game HUD and the pause and game-over menus with Unity's immediate-mode GUI. Each
 * OnGUI call chooses between them from the LevelLogic pause and over flags. Every size is
 * multiplied by a factor that maps the sidebar texture's height onto the screen height, so all
 * textures scale together. It reads live state from LevelLogic, KeyControl and FireScript, which
 * Start fetches from the same GameObject. KeyControl drives the not-yet-recharged warning through
 * SetNotYetRechargedVisible, and Update hides it again after a delay, while menu clicks go through
 * ExecuteAction to unpause, reload or quit.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIScript : MonoBehaviour {
    // User configurable:
	public float radarAngleCorrection;
	public bool displaySidebar = true;
	public bool displayRemainingTime = true;
	public bool displayFirebar = true;
	public bool displayRechargebar = true;
	public bool displayScore = true;
    public bool displayNotYetRecharged = true;
    public bool displayRadar = true;
    public bool usePauseTexture = true;
    public bool usePauseBlurEffect = false;
    /// <summary>
    /// Seconds left below which the clock beeps once per second; at or below it the clock uses
    /// timeRunningLowColor.
    /// </summary>
    public int timeRunningLowThreshold = 20;

    public float pauseTextureOpacity = 0.5f;

    /// <summary>
    /// Seconds the warning stays after the last SetNotYetRechargedVisible(true) call, checked in
    /// Update.
    /// </summary>
    public float displayNotYetRechargedDelay = 0.3f;

    /// <summary>
    /// These offsets are in sidebar texture pixels; DrawSidebar multiplies them by the scale factor
    /// and adds them to the sidebar's left edge.
    /// </summary>
    public float timeContainerX = 82;
	public float timeContainerY = 16;

	public float firebarX = 310;
	public float firebarY = 368;

    public float rechargebarOffsetY = 25;

	/// <summary>
	/// ballCamera's viewport in sidebar texture pixels from the sidebar's top-left; DrawSidebar
	/// converts it into the normalized, bottom-up rect a camera uses.
	/// </summary>
	public float cameraViewportX = 59;
	public float cameraViewportY = 128;
	public float cameraViewportWidth = 306;
	public float cameraViewportHeight = 168;
    
    /// <summary>
    /// Game-over layout in texture pixels, scaled by the factor; the statistics offsets are
    /// relative to the game-over texture's top-left corner.
    /// </summary>
    public float gameOverTextureTop = 50;
    public float statisticsLeft = 380;
    public float statisticsWidth = 325;
    public float statisticsHeight = 150;
    public float scoreStatisticsTop = 95;
    public float accuracyStatisticsTop = 285;
	
	// Textures:
	public Texture sidebar;
	public Texture firebarBottom;
	public Texture firebarTop;
	public Texture firebarScale;
    public Texture rechargebarBottom;
    public Texture rechargebarScale;
    public Texture radarTop;
    public Texture radarBottom;
    public Texture radarTarget;
    public Texture radarTargetHot;
    public Texture timeContainer;
    public GUIStyle timeStyle;
    public Color timeRunningLowColor;
    /// <summary>
    /// Captured from timeStyle in Start so the clock can go back to it after showing the low-time
    /// color.
    /// </summary>
    Color timeNormalColor;

    /// <summary>
    /// Default font sizes are captured once in Start, because the draw methods overwrite the shared
    /// style's fontSize with a scaled value on every call.
    /// </summary>
    float timeDefaultFontSize;

	public Texture scoreContainer;
    public Texture pauseTexture;
    float scoreDefaultFontSize;

    public Texture notYetRechargedTexture;
    /// <summary>
    /// Time.time of the latest request to show the warning; zero means there is no pending hide.
    /// </summary>
    float displayNotYetRechargedLastCallTime;

    float scoreStatisticsDefaultFontSize;
    float accuracyStatisticsDefaultFontSize;

    // Radar:
    public float maxRadarDistance = 110;
    /// <summary>
    /// Flipped every Update so hot radar marks are drawn only on alternate frames and appear to
    /// blink.
    /// </summary>
    bool oddeven;
	
	// Camera:
	public Camera ballCamera;

	// Level logic script:
    LevelLogic levelLogic;
    KeyControl keyControl;
    FireScript fireScript;

    // Menu:
    public Texture resumeTexture;
    public Texture resumeOverTexture;
    public Texture playAgainTexture;
    public Texture playAgainOverTexture;
    public Texture exitTexture;
    public Texture exitOverTexture;
    public Texture restartTexture;
    public Texture restartOverTexture;
    public AudioClip overSound;
    public AudioClip clickSound;
    public AudioClip timeRunningLowBeep;

    public Texture gameOverTexture;

    /// <summary>
    /// Menu item value under the mouse on the previous pass, or -1; lets the hover sound play only
    /// when the hovered item changes.
    /// </summary>
    int overIndex = -1;
    GameMenuItems[] pauseItems = { GameMenuItems.RESUME, GameMenuItems.RESTART };
    GameMenuItems[] gameOverItems = { GameMenuItems.PLAY_AGAIN };
    /// <summary>
    /// textures, texturesOver and rects are indexed by the GameMenuItems value, not by position in
    /// pauseItems or gameOverItems.
    /// </summary>
    Texture[] textures;
    Texture[] texturesOver;
    Rect[] rects;
    /// <summary>
    /// Time.time of the last accepted menu click; a new click is acted on only once Time.time has
    /// moved past it.
    /// </summary>
    float lastMouseTime;

    public GUIStyle scoreStyle;
    public GUIStyle scoreStatisticsStyle;
    public GUIStyle accuracyStatisticsStyle;

    BlurEffect blurEffect;

    // Initialization
    void Awake() {

    }

    void Start() {
        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", true, true);
        timeNormalColor = timeStyle.normal.textColor;
        timeDefaultFontSize = timeStyle.fontSize;
        scoreDefaultFontSize = scoreStyle.fontSize;
        
        levelLogic = GetComponent<LevelLogic>();
        keyControl = GetComponent<KeyControl>();
        fireScript = GetComponent<FireScript>();
        // Four slots, one per menu item value assigned below; rects start empty and
        // DisplayMenuItems gives them size and position.
        textures = new Texture[4];
        texturesOver = new Texture[4];
        rects = new Rect[] { new Rect(0, 0, 0, 0), new Rect(0, 0, 0, 0), new Rect(0, 0, 0, 0),
            new Rect(0, 0, 0, 0) };
        textures[(int)GameMenuItems.RESUME] = resumeTexture;
        textures[(int)GameMenuItems.RESTART] = restartTexture;
        textures[(int)GameMenuItems.EXIT] = exitTexture;
        textures[(int)GameMenuItems.PLAY_AGAIN] = playAgainTexture;
        texturesOver[(int)GameMenuItems.RESUME] = resumeOverTexture;
        texturesOver[(int)GameMenuItems.RESTART] = restartOverTexture;
        texturesOver[(int)GameMenuItems.EXIT] = exitOverTexture;
        texturesOver[(int)GameMenuItems.PLAY_AGAIN] = playAgainOverTexture;

        // May be null; DrawPauseEffect checks it before each use.
        blurEffect = Camera.main.GetComponent<BlurEffect>();
    }

    void Update() {
        // A zero time means the warning was hidden or never shown, so there is nothing to time
        // out.
        if (notYetRechargedVisible && displayNotYetRechargedLastCallTime != 0) {
            // KeyControl calls SetNotYetRechargedVisible(true) on every frame the fire button is
            // held before recharge completes, which refreshes the time, so the warning disappears
            // displayNotYetRechargedDelay seconds after the last such frame.
            if (Time.time >= displayNotYetRechargedLastCallTime + displayNotYetRechargedDelay) {
                SetNotYetRechargedVisible(false);
            }
        }
        oddeven = !oddeven;
    }

    // GUI callback
    void OnGUI() {
        // Calculate scale factor
        float factor = (float)Screen.height / (float)sidebar.height;

        if (!levelLogic.IsOver()) {
            if (!levelLogic.IsPaused()) {
                if (displaySidebar) {
                    DrawSidebar(factor);
                }
                if (displayRadar) {
                    DrawRadar(factor);
                }
                if (displayRechargebar) {
                    DrawRechargebar(factor);
                }
                if (displayScore) {
                    DisplayScore(factor);
                }
                // Passing false turns the blur off again once a pause has ended.
                DrawPauseEffect(false);
            }
            else {
                // Game is paused
                DisplayPauseMenu(factor);
            }
        }
        else {
            // Game is over
            DisplayGameOverMenu(factor);
        }
    }

    void DisplayScore(float factor) {
        Rect scoreRect = new Rect(0, 0, factor * scoreContainer.width, factor * scoreContainer.height);
        GUI.DrawTexture(scoreRect, scoreContainer);

        scoreStyle.fontSize = (int)(scoreDefaultFontSize * factor);
        // The label box starts at the same corner as the container but is 20 scaled pixels smaller
        // in each dimension.
        scoreRect.width -= factor * 20;
        scoreRect.height -= factor * 20;
        GUI.Label(scoreRect, levelLogic.GetStatistics().GetScore().ToString(), scoreStyle);
    }

    void DisplayPauseMenu(float factor) {
        DrawPauseEffect(true);
        // Pause items are stacked around the vertical middle of the screen.
        DisplayMenuItems(pauseItems, Screen.height * 0.5f, factor);
    }

    /// <summary>
    /// Lays out the given items as a centred vertical stack, highlights the one under the mouse and
    /// runs its action on a left click. Rects and textures are indexed by the GameMenuItems value.
    /// </summary>
    void DisplayMenuItems(GameMenuItems[] items, float verticalCenter, float factor) {
        AdvertisementHandler.ShowAds();
        int count = items.Length;
        int verticalSpacing = (int)(factor * 50);
        // Input.mousePosition counts y up from the bottom while GUI rects count down from the top,
        // hence the flip.
        Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        float totalHeight = 0;

        // Calculate scaled dimensions
        for (int i = 0; i < count; i++) {
            int idx = (int)items[i];
            rects[idx].width = factor * textures[idx].width;
            rects[idx].height = factor * textures[idx].height;
            totalHeight += rects[idx].height;
        }

        // Compute vertical offset position
        int top = (int)(verticalCenter - totalHeight / 2.0f);
        // Value of the item under the mouse during this pass, or -1.
        int over = -1;

        for (int i = 0; i < count; i++) {
            int idx = (int)items[i];
            // Centres the item horizontally by halving the space left beside it with a shift.
            rects[idx].x = (int)(Screen.width - rects[idx].width) >> 1;
            rects[idx].y = top;
            top += verticalSpacing + (int)rects[idx].height;

            Texture tex = textures[idx];
            
            if (rects[idx].Contains(mousePos)) {
                tex = texturesOver[idx];
                over = idx;
            }

            GUI.DrawTexture(rects[idx], tex);
        }

        // overSound plays only when the hovered item changes, not on every pass while the mouse
        // stays over it.
        if (over >= 0) {
            if (overIndex != over) {
                overIndex = over;
                audio.PlayOneShot(overSound);
            }
        }
        else {
            overIndex = -1;
        }

        // OnGUI runs several times per frame for different events, and only a left-button
        // mouse-down event triggers an action. While paused, Time.timeScale is 0 and Time.time
        // stops, so after one accepted click no other is taken until time moves again.
        if (overIndex >= 0 && Event.current.type == EventType.mouseDown && 
            Event.current.button == 0 && Time.time > lastMouseTime) {
            audio.PlayOneShot(clickSound);
            lastMouseTime = Time.time;
            // For RESUME this unpauses, so the next OnGUI draws the HUD instead of the menu.
            ExecuteAction(overIndex);
            AdvertisementHandler.HideAds();
            FlurryAndroid.logEvent("User Fired");
        }
    }

    void DrawPauseEffect(bool paused) {
        if (paused) {
            // pauseTexture is tested as a Unity object, so a missing texture skips the overlay.
            if (usePauseTexture && pauseTexture) {
                // The overlay is drawn with GUI.color's alpha set to pauseTextureOpacity, and
                // alpha is then restored to 1 so later GUI draws in the same pass stay opaque.
                Color c = GUI.color;
                c.a = pauseTextureOpacity;
                GUI.color = c;
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), pauseTexture, ScaleMode.StretchToFill);
                c.a = 1;
                GUI.color = c;
            }

            // enabled is written only when it differs, so the blur is switched once per pause
            // rather than on every call.
            if (usePauseBlurEffect && blurEffect && !blurEffect.enabled) {
                blurEffect.enabled = true;
            }
        }
        else {
            if (usePauseBlurEffect && blurEffect && blurEffect.enabled) {
                blurEffect.enabled = false;
            }
        }
    }

    void DisplayGameOverMenu(float factor) {
		Debug.Log("Unity Calling Start");
		AdvertisementHandler.Instantiate("YOUR_AD_UNIT_ID", AdvertisementHandler.AdvSize.BANNER, 
											AdvertisementHandler.AdvOrientation.HORIZONTAL, AdvertisementHandler.Position.TOP, AdvertisementHandler.Position.CENTER_HORIZONTAL, 
											false, AdvertisementHandler.AnimationInType.SLIDE_IN_LEFT, AdvertisementHandler.AnimationOutType.FADE_OUT, 
											AdvertisementHandler.LevelOfDebug.LOW);
		
		AdvertisementHandler.EnableAds();
        DrawPauseEffect(true);
        // The game-over texture is centred horizontally, gameOverTextureTop scaled pixels below
        // the top edge.
        float width = gameOverTexture.width * factor;
        float height = gameOverTexture.height * factor;
        float top = factor * gameOverTextureTop;
        float left = (Screen.width - width) * 0.5f;
        GUI.DrawTexture(new Rect(left, top, width, height), gameOverTexture);
        Rect statisticsRect = new Rect(left + statisticsLeft * factor, top + scoreStatisticsTop * factor, 
                                       statisticsWidth * factor, statisticsHeight * factor);

        // If stats is null, both values are shown as a dash.
        GameStatistics stats = levelLogic.GetStatistics();
        string score = "-";
        string accuracy = "-";

        if (stats != null) {
            score = stats.GetScore().ToString();
            // Accuracy is a fraction; for example, 2 hits from 3 shots is 0.667, which is shown as
            // 67%.
            accuracy = Mathf.Round(levelLogic.GetStatistics().GetAccuracy() * 100)+"%";
        }

        GUI.Label(statisticsRect, score, scoreStatisticsStyle);
        // The accuracy label reuses the rect, moved 20 scaled pixels right and down to its own
        // row.
        statisticsRect.x += 20 * factor;
        statisticsRect.y = top + accuracyStatisticsTop * factor;
        GUI.Label(statisticsRect, accuracy, accuracyStatisticsStyle);
        // Centres the menu halfway between the bottom of the game-over texture and the bottom of
        // the screen; a texture bottom at 500 on a 768-pixel screen gives 634.
        DisplayMenuItems(gameOverItems, top + height + (Screen.height - top - height) * 0.5f, factor);
    }

    void ExecuteAction(int action) {
        // action is an overIndex value, which is a GameMenuItems value cast to int.
        switch ((GameMenuItems)action) {
            case GameMenuItems.RESUME:
                levelLogic.TogglePause();
                break;
            case GameMenuItems.RESTART:
            case GameMenuItems.PLAY_AGAIN:
                // Restart and play again both load scene index 1. ResumeGame then clears the pause
                // and restores Time.timeScale to 1, and the cursor is locked again.
                Application.LoadLevel(1);
                levelLogic.ResumeGame();
                Screen.lockCursor = true;
                break;
            case GameMenuItems.EXIT:
                Application.Quit();
                break;
        }                
    }

	// Draws the sidebar (camera view, firebar and time left)
	void DrawSidebar(float factor) {
        // Calculate the sidebar dimensions and position
        float width = factor * sidebar.width;
        // The sidebar is right-aligned, and because the factor comes from its height, it fills the
        // full screen height.
        float left = Screen.width - width;
        Rect texRect = new Rect(left, 0, factor * sidebar.width, factor * sidebar.height);
		
		// Draw the sidebar						
		GUI.DrawTexture(texRect, sidebar);
        // Dividing the factor by the screen size turns sidebar texture pixels directly into the 0
        // to 1 fractions a camera rect uses.
        float width_ratio = factor / Screen.width;
        // Camera rects start at the bottom of the screen while GUI starts at the top, so the
        // viewport's bottom edge in GUI terms is subtracted from 1.
        float height_ratio = factor / Screen.height;

		// Update the camera viewport (depends on sidebar size and position)
		ballCamera.rect = new Rect(((left + cameraViewportX * factor) / Screen.width),
			1 - ((cameraViewportY + cameraViewportHeight) * height_ratio),
			cameraViewportWidth * width_ratio,
			cameraViewportHeight * height_ratio);
				
		// Draw the time left
		if (displayRemainingTime) {
            texRect = new Rect(left + factor * timeContainerX, factor * timeContainerY,
                               factor * timeContainer.width, factor * timeContainer.height);
            GUI.DrawTexture(texRect, timeContainer);
            timeStyle.fontSize = (int)(timeDefaultFontSize * factor);
            // Whole seconds, clamped at zero by LevelLogic.
            int timeRemaining = levelLogic.GetRemainingTime();
            // At exactly the threshold the low color is shown, but the beep below does not play
            // because it uses a strict less-than.
            timeStyle.normal.textColor = timeRemaining > timeRunningLowThreshold ? timeNormalColor : timeRunningLowColor;
            GUI.Label(texRect, GetTimeString(timeRemaining), timeStyle);

            if (timeRemaining < timeRunningLowThreshold) {
                // Beep once every second
                int fsec = (int)Time.time;
                // Time.time truncated now and truncated at the previous frame differ only in a
                // frame that crosses a whole second; for example, 41.98 to 42.01 gives 41 and 42,
                // so the beep plays once per second.
                int sec = (int)(Time.time - Time.deltaTime);
                
                if (sec != fsec) {
                    audio.PlayOneShot(timeRunningLowBeep);
                }
            }
		}

        // Draw the firebar
        if (displayFirebar) {
            // Charge level from KeyControl, from 0 to 1.
            float scale = keyControl.GetForceScale();
            texRect = new Rect(left + factor * firebarX, factor * firebarY, factor * firebarBottom.width, factor * firebarBottom.height);
            // emptyHeight is how much of the bar stays empty, measured from the top; e.g. with a
            // 200 px bar and a scale of 0.25 it is 150, so only the lower 50 px show the scale.
            int emptyHeight = (int)(texRect.height * (1 - scale));
            Rect topOfTexRect = new Rect(texRect.x, texRect.y + emptyHeight, texRect.width, texRect.height - emptyHeight);
            // Drawing at -emptyHeight inside the clipping group keeps the scale texture anchored at
            // the bar's position, so it is revealed from the bottom rather than squashed.
            Rect subTexRect = new Rect(0, -emptyHeight, texRect.width, texRect.height);

            // Layers are drawn bottom to top: the empty bar, then the clipped scale, then the top
            // texture over both.
            GUI.DrawTexture(texRect, firebarBottom);
            // BeginGroup clips to topOfTexRect and moves the drawing origin there, so only the
            // filled lower part of the scale is visible.
            GUI.BeginGroup(topOfTexRect);
            GUI.DrawTexture(subTexRect, firebarScale);
            GUI.EndGroup();
            GUI.DrawTexture(texRect, firebarTop);
        }
	}

    // Shows or hides the warning that the cannon is not yet recharged
    public void SetNotYetRechargedVisible(bool value) {
        // Read by DrawRechargebar; Update hides it again once the delay has passed.
        notYetRechargedVisible = value;

        if (value) {
            // A false call resets the time to zero, which Update treats as nothing to time out.
            displayNotYetRechargedLastCallTime = Time.time;
        }
        else {
            displayNotYetRechargedLastCallTime = 0;
        }
    }

    private bool notYetRechargedVisible = false;

    void DrawRechargebar(float factor) {
        float rechargeState = fireScript.GetRechargeState();

        // The bar shows only while recharging; at a state of 1 nothing is drawn, including the
        // warning.
        if (rechargeState < 1) {
            // Display rechargebar
            float width = factor * rechargebarBottom.width;
            float height = factor * rechargebarBottom.height;
            // rechargebarOffsetY is not multiplied by the factor, unlike the bar's size.
            float top = Screen.height - height - rechargebarOffsetY;
            Rect dispRect = new Rect(0.5f * (Screen.width - width), top, width, height);
            // The clip rect's width grows with the state, and texRect draws the full-size scale at
            // the group's origin. A 300-pixel bar at 0.4 therefore reveals the first 120 pixels of
            // the scale.
            Rect dstRect = new Rect(dispRect.x, dispRect.y, dispRect.width * rechargeState, dispRect.height);
            Rect texRect = new Rect(0, 0, width, height);

            GUI.DrawTexture(dispRect, rechargebarBottom);
            GUI.BeginGroup(dstRect);
            GUI.DrawTexture(texRect, rechargebarScale);
            GUI.EndGroup();

            // Display the warning note about the rechargebar if limit broken.
            if (displayNotYetRecharged && notYetRechargedVisible) {
                width = notYetRechargedTexture.width * factor;
                height = notYetRechargedTexture.height * factor;
                // The warning is centred horizontally and sits 10 pixels above the bar.
                dispRect = new Rect(0.5f * (Screen.width - width), top - height - 10, width, height);
                GUI.DrawTexture(dispRect, notYetRechargedTexture);
            }
        }
    }

    /// <summary>
    /// Formats seconds as minutes and zero-padded seconds; for example, 125 gives "2:05" and 5
    /// gives "0:05".
    /// </summary>
    string GetTimeString(int timeRemaining) {
        string mins = (timeRemaining / 60).ToString();
        string secs = (timeRemaining % 60).ToString();

        if (secs.Length == 1) {
            secs = "0" + secs;
        }

        return mins + ":" + secs;
    }

    void DrawRadar(float factor) {
        // Bottom radar texture
        float width = radarTop.width * factor;
        float height = radarTop.height * factor;
        float left = 20;
        float top = Screen.height - height - 20;

        GUI.DrawTexture(new Rect(left, top, width, height), radarBottom);

        // Radar target marks
        float targetWidth = radarTarget.width * factor;

        Dictionary<GameObject, int> targets = levelLogic.GetTargets();

        if (targets != null) {
            foreach(GameObject target in targets.Keys) {
                // Calculate distance of target from the player. If it exceeds the maximum
                // range, skip this thing.
                float rx = (target.transform.position.x - transform.position.x) / maxRadarDistance;
                float ry = (target.transform.position.z - transform.position.z) / maxRadarDistance;
				if (Mathf.Abs(rx) > 1 || Mathf.Abs(ry) > 1) {
					continue;
				}

                // Rotate relative to the camera and convert into screen coordinates
                float angle = (Camera.main.transform.rotation.eulerAngles.y + radarAngleCorrection) * Mathf.PI / 180;
                RotateVector(ref rx, ref ry, -angle);
                // Maps the range -1 to 1 onto the radar's width and height around its centre.
                rx = left + width * 0.5f + rx * width * 0.5f;
                ry = top + height * 0.5f + ry * height * 0.5f;

                Rect targetRect = new Rect(rx - targetWidth * 0.5f, ry - targetWidth * 0.5f, targetWidth, targetWidth);
                GUI.DrawTexture(targetRect, radarTarget);
                // For hot targets, an extra texture is drawn over the normal mark, on alternate
                // frames only.
                if (radarTargetHot != null && target.GetComponent<TargetSpawnScript>().IsHot()) {
                    if (oddeven) GUI.DrawTexture(targetRect, radarTargetHot);
                }
            }
        }

        // Cover the markings
        GUI.DrawTexture(new Rect(left, top, width, height), radarTop);
    }

    /// <summary>
    /// At angle 0 it returns (x, -y), so a target straight ahead on +z gets a negative ry and is
    /// drawn above the radar's centre, because GUI y grows downward.
    /// </summary>
    void RotateVector(ref float x, ref float y, float angle) {
        float cosf = Mathf.Cos(angle);
        float sinf = Mathf.Sin(angle);
        float tempx = x * cosf + y * sinf;
        float tempy = x * sinf - y * cosf;
        x = tempx;
        y = tempy;
    }
}
