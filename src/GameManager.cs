/*
 * Runs one persistent game controller that survives scene loads and holds the whole session: input
 * flags, level number, clock, score, carried items, achievements and saved progress. Menu actions
 * fade the screen to black and leave the next step in callbackDelegate, which the fade's
 * completion handler runs once and then clears. A level starts through LoadNextLevel and then
 * FinishLoadingNextLevel, which reset per-level state, take crystal count and time from the level
 * number, and start UpdateTime ticking once a second. Collecting the last crystal freezes the
 * clock, FinishCompletedLevel turns the remaining seconds into points, and UpdateTime then saves
 * and advances the level. HUD text goes to components on this object through SendMessage, and
 * scene objects are reached by name through GameObject.Find.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Only one instance lives at a time, which Awake enforces; other scripts reach it through Instance
/// or through the static fields.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Loading and Paused make every Activated method ignore input, and Paused also makes
    /// UpdateTime skip its tick so the clock stands still.
    /// </summary>
    public GameMode gameMode;
    public bool useButton;
    /// <summary>
    /// The direction and action flags work as a single-press lock: while any one is true, the other
    /// Activated methods refuse input. In this class only LoadMainMenu clears them, all at once, so
    /// whatever consumes a press has to lower its flag before the next press can be accepted.
    /// </summary>
    public bool leftButton;
    public bool rightButton;
    public bool upButton;
    public bool downButton;
    public bool interactButton;
    public bool interactKeyDown;
    private bool interactKeyPressed;
    public bool pauseButton;
    public bool undoButton;
    /// <summary>
    /// The Pressed flags add a 0.5-second guard against repeating a direction, and
    /// AllowPressingDirectionButton clears all four together.
    /// </summary>
    public bool leftButtonPressed;
    public bool rightButtonPressed;
    public bool upButtonPressed;
    public bool downButtonPressed;
    /// <summary>
    /// Set by the first Awake and cleared in OnApplicationQuit; a later copy destroys itself
    /// without touching it.
    /// </summary>
    private static GameManager instance;
    /// <summary>
    /// Holds the single step to run when the current fade ends. Assigning it again before the fade
    /// finishes replaces the earlier step, and both fade handlers clear it after running it.
    /// </summary>
    public static Callback callbackDelegate = null;
    /// <summary>
    /// When true, Start sizes touchArea and OnGUI draws it as a box.
    /// </summary>
    public bool DEBUG = false;
	public PauseMenu pauseMenu;
	/// <summary>
	/// Reset to 0 on every level load; the level is complete once this reaches totalMagicCrystals.
	/// </summary>
	public int collectedMagicCrystals = 0;
	public int totalScore = 0;
    /// <summary>
    /// Seconds left on the level clock; 199 matches the level 1 to 5 row of LoadNextLevel's table.
    /// </summary>
    public float totalTime = 199.0f;
	
    /// <summary>
    /// It is static, so it outlives scene loads and the instance itself. Within this class only the
    /// ShowStory property touches it.
    /// </summary>
    private static bool showStory = true;

	public static bool ShowStory
    {
        get
        {
            return showStory;
        }

        set
        {
            showStory = value;
        }
    }
	
    public int CollectedMagicCrystals
    {
        get
        {
            return collectedMagicCrystals;
        }

        set
        {
            collectedMagicCrystals = value;
        }
    }

    public float TotalTime
    {
        get
        {
            return totalTime;
        }

        set
        {
            totalTime = value;
        }
    }

    public int TotalScore
    {
        get
        {
            return totalScore;
        }

        set
        {
            totalScore = value;
        }
    }

    /// <summary>
    /// Read-only. It is null until the first Awake runs, and null again after OnApplicationQuit.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            return instance;
        }
        
    }
    /// <summary>
    /// PauseSession forwards the pause press to this HUD manager after moving the buttons off
    /// screen.
    /// </summary>
    public HUDManager hudManager;

    /*****************************/

    private void Awake()
    {
        // Any second GameManager deletes its own object at once and returns before reading
        // PlayerPrefs, so only the first instance loads saved state.
        if (instance == null)
        {
            instance = this;
        } 
        else 
        {
            DestroyImmediate(gameObject);
            return;
        }

        // Keeps this object alive across every Application.LoadLevel below, together with the
        // components on it that receive the SendMessage calls.
        DontDestroyOnLoad(gameObject);
        // HighScore switches to Loading and loads the HighScore scene. Start then calls
        // BackToMenu, which loads the Menu scene.
        HighScore();
        // Saved flags use 1 for true and 0 for false. A missing key falls back to its default, so
        // a first launch starts at level 1 with no score and no achievements.
        currentActiveColor = (DressColor)PlayerPrefs.GetInt( Flags.saveId_activeDressColor, 0 );
        allLevelsUnlocked = PlayerPrefs.GetInt( Flags.saveId_allLevelsUnlocked, 0 ) == 1;
        
        // The level, score and two counters read here form the checkpoint that ContinueGame
        // resumes from. UpdateTime rewrites them each time a level other than 51 is passed.
        saveCurrentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        reSetScoreValue = PlayerPrefs.GetInt("CurrentScore", 0);
        reSetAchievementObjectsValue = PlayerPrefs.GetInt("CurrentAchievementObjects", 0);
        reSetAchievementScrollValue = PlayerPrefs.GetInt("CurrentAchievementScrolls", 0);
        // This flag is saved once, the first time LoadNextLevel runs.
        gamePlayed = PlayerPrefs.GetInt("ShowContinue", 0) == 1 ? true : false;
        ratedYet = PlayerPrefs.GetInt("ShowRate", 0) == 1 ? true : false;
        alreadyAskedForRating = PlayerPrefs.GetInt("ShowRate2", 0) == 1 ? true : false;
		
        achievementGameOn = PlayerPrefs.GetInt("ShowGame", 0) == 1 ? true : false;
        achievementObjectsOn = PlayerPrefs.GetInt("ShowObjects", 0) == 1 ? true : false;
        achievementLifeOn = PlayerPrefs.GetInt("ShowLife", 0) == 1 ? true : false;
        achievementTrapOn = PlayerPrefs.GetInt("ShowTrap", 0) == 1 ? true : false;
        achievementTimeOn = PlayerPrefs.GetInt("ShowTime", 0) == 1 ? true : false;
        achievementScrollsOn = PlayerPrefs.GetInt("ShowScrolls", 0) == 1 ? true : false;
        achievementScepterOn = PlayerPrefs.GetInt("ShowScepter", 0) == 1 ? true : false;
        achievementMirrorOn = PlayerPrefs.GetInt("ShowMirror", 0) == 1 ? true : false;
        achievementVaseOn = PlayerPrefs.GetInt("ShowVase", 0) == 1 ? true : false;
        allThreeItemAchFound = PlayerPrefs.GetInt("ThreeItemAch", 0) == 1 ? true : false;
    }

    private void Start()
    {
        // Fades out whatever black overlay is showing. No callback is set at this point, so the
        // fade only hides the overlay.
        FadeFromBlack();
        StartCoroutine(PlayMusicMenu());

        BackToMenu();

        // The box is 200 by 150 and centred. On a 1280 by 720 screen its corner is at (1280/2 -
        // 100, 720/2 - 75) = (540, 285).
        if (DEBUG)
            touchArea = new Rect(Screen.width / 2 - 100, Screen.height / 2 - 75, 200, 150);
    }

    public void ShowGameCenterRequestMenu()
    {
    }
	
    private static bool displayInGameUi = false;
    /// <summary>
    /// Static, so it can be set before an instance exists. The ShowInGameUI or HideInGameUI message
    /// goes out only when an instance is present; otherwise only the value is stored.
    /// </summary>
    public static bool DisplayInGameUi
    {
        get
        {
            return displayInGameUi;
        }
        set
        {
            displayInGameUi = value;
            if (displayInGameUi)
            {
                if (instance) instance.SendMessage("ShowInGameUI");
            }
            else
            {
                if (instance) instance.SendMessage("HideInGameUI");
            }
        }
    }

    public bool GameEnded
    {
        get
        {
            return gameEnded;
        }
    }

    /// <summary>
    /// The trigger callbacks read the G key through interactKeyDown, which holds a press from the
    /// frame's Update for exactly one physics step: a short frame runs none, a long one several.
    /// </summary>
    private void FixedUpdate()
    {
        interactKeyDown = interactKeyPressed;
        interactKeyPressed = false;
    }

    private void Update()
    {
        // Only the G key feeds the interact latch here; on-screen interact presses go through
        // InteractActivated instead.
        if (Input.GetKeyDown(KeyCode.G))
        {
            interactKeyPressed = true;
        }

        // Once gotHitStart is set, the first raised movement or turn flag restarts the level. The
        // flags are cleared before ReLoadLevel so the next frame does not start a second reload,
        // and the return keeps the turn check below from reloading again in the same frame.
        if(gotHitStart)
        {
            if(movingUp || movingDown || movingLeft || movingRight)
            {
                movingLeft = false;
                movingRight = false;
                movingDown = false;
                movingUp = false;
                ReLoadLevel();
                return;
            }
        }

        if(gotHitStart)
        {
            if(turnedUp || turnedDown || turnedLeft || turnedRight)
            {
                turnedLeft = false;
                turnedRight = false;
                turnedDown = false;
                turnedUp = false;
                ReLoadLevel();
            }
        }
    }

    /// <summary>
    /// Timing from PlayGame: LoadNextLevel waits 2 s and FinishLoadingNextLevel 1.5 s more, so the
    /// level title shows at 3.5 s and DeleteLevelText clears it at 6.5 s. This 7.5-second wait
    /// therefore puts the hint on screen after the title is gone.
    /// </summary>
    private IEnumerator ShowInstructionText()
    {
        yield return new WaitForSeconds(7.50f);
        ShowInstructionTextNow();
    }

    private void ShowInstructionTextNow()
    {
        // Level 1 gets the movement hint. Any other level, which here means the level 5 path of
        // FinishLoadingNextLevel, gets the trap hint.
        if (currentLevel == 1)
        {
            SendMessage("SetInstructionText", instructionText);
        }
        else
        {
            SendMessage("SetInstructionText", instructionText2);
        }

        StartCoroutine(HideInstructionText());
    }

    private IEnumerator HideInstructionText()
    {
        // The hint stays on screen for 3 seconds. A level title or achievement text set in that
        // time is also cleared by this.
        yield return new WaitForSeconds(3f);
        SendMessage("SetInstructionText", string.Empty);
    }
	
    /*********************************/
	
    // Rect
    public Rect touchArea;

    private void OnGUI()
    {
        if (!DEBUG) return;

        GUI.Box(touchArea,string.Empty);
    }

    public void LoadMainMenu()
    {
        // Sent to the components on this object before any of the fields below change.
        SendMessage("Reset");

        gameMode = GameMode.Loading;
        useButton = true;
        SendMessage("HideInGameUI");
        leftButton = false;
        rightButton = false;
        upButton = false;
        downButton = false;
        interactButton = false;
        pauseButton = false;
        undoButton = false;
        leftButtonPressed = false;
        rightButtonPressed = false;
        upButtonPressed = false;
        downButtonPressed = false;
        levelCompleted = false;
        gameEnded = false;
        // Stops the clock so that no tick from the abandoned level runs while in the menu.
        CancelInvoke("UpdateTime");
        addTimeBonus = false;
        addingTimeBonus = false;
        showNowCredits = false;
        showTimeBonusText = false;
        SendMessage("SetInstructionText", string.Empty);
        // These are level 1 values: 199 seconds and 3 crystals match the lowest row of
        // LoadNextLevel's table.
        currentLevel = 1;
        timeRunOut = false;
        gotHit = false;
        gotHitStart = false;
        elecFieldOff = false;
        totalScore = 0;
        totalTime = 199;
        collectedMagicCrystals = 0;
        totalMagicCrystals = 3;
        hasKeyDoor = 0;
        hasKeyChest = 0;
        hasMagicScroll = 0;
        facingLeft = false;
        facingRight = false;
        facingUp = false;
        // Facing down is the starting pose, both here and on every level load.
        facingDown = true;
        movingLeft = false;
        movingRight = false;
        movingUp = false;
        movingDown = false;
        turnedLeft = false;
        turnedRight = false;
        turnedDown = false;
        turnedUp = false;
		rePositionedWall = true;
        cannotSetTrap = false;
        putMagicCrystalOnSpot = false;
        magicCrystal1SpotActive = false;
        magicCrystal2SpotActive = false;
        magicCrystal3SpotActive = false;
        magicCrystal4SpotActive = false;
        magicCrystal5SpotActive = false;
        magicCrystal6SpotActive = false;
        magicCrystal7SpotActive = false;
        magicCrystal8SpotActive = false;
        magicCrystal9SpotActive = false;
        magicCrystal10SpotActive = false;
        magicCrystal11SpotActive = false;
        magicCrystal12SpotActive = false;
        magicCrystal13SpotActive = false;
        magicCrystal14SpotActive = false;
        magicCrystal15SpotActive = false;
        magicCrystal1SpotFinished = false;
        magicCrystal2SpotFinished = false;
        magicCrystal3SpotFinished = false;
        magicCrystal4SpotFinished = false;
        magicCrystal5SpotFinished = false;
        magicCrystal6SpotFinished = false;
        magicCrystal7SpotFinished = false;
        magicCrystal8SpotFinished = false;
        magicCrystal9SpotFinished = false;
        magicCrystal10SpotFinished = false;
        magicCrystal11SpotFinished = false;
        magicCrystal12SpotFinished = false;
        magicCrystal13SpotFinished = false;
        magicCrystal14SpotFinished = false;
        magicCrystal15SpotFinished = false;
        showButtonsNow = false;
        // The Menu scene loads only after all state has been reset.
        Application.LoadLevel("Menu");
    }

    // Called regular each screen after the screen where changed
    IEnumerator OnLevelWasLoaded(int levelIndex)
    {
        // Wait until we reloaded
        yield return new WaitForSeconds(1.0f);

        // fade in from black if we are black
        if (black.active == true)
            FadeFromBlack();
    }

    // Start the Game
    public void StartGame()
    {
        // Loading makes every Activated method ignore input during the fade. Intro, Credits,
        // DressingRoom, Achievements and Passkey follow the same pattern.
        gameMode = GameMode.Loading;
        useButton = false;
        FadeToBlack();
        // The callback is set after the fade has started. It still runs, because
        // FadeToBlackFinished fires only when the 0.25-second tween completes.
        callbackDelegate = delegate()
        {
            LoadMainMenu();
        };
    }

    public void Intro()
    {
        gameMode = GameMode.Loading;
        useButton = false;
        FadeToBlack();
        callbackDelegate = delegate()
        {
            IntroScreen();
        };
    }
	
    public void IntroScreen()
    {
        Application.LoadLevel("Intro");
    }

    public void Credits()
    {
        gameMode = GameMode.Loading;
        useButton = false;
        SendMessage("HideInGameUI");
        showNowCredits = true;
        FadeToBlack();
        callbackDelegate = delegate()
        {
            CreditsScreen();
        };
    }

    public void CreditsScreen()
    {
        Application.LoadLevel("Credits");
    }
	
    public void Campaign()
    {
        // Unlike the other menu actions this leaves gameMode as it is; PlayGame, run by the fade
        // callback, sets Playing.
        FadeToBlack();
        
        // Makes this run eligible for achievements. This class never sets it back to false, so a
        // later ContinueGame in the same session still counts as eligible.
        startedFromBeginning = true;
        saveCurrentLevel = 1;
        
        // Only the in-memory achievement flags are cleared. The values saved in PlayerPrefs stay
        // as they are until something saves over them.
        achievementGameOn = false;
        
        achievementObjectsOn = false;
        achievementObjectsNumber = 0;
        
        achievementLifeOn = false;
        // The life and time conditions start true; WaitBeforeFinishingLastLevel checks them at the
        // end of the run.
        totalLivesKept = true;
        achievementTrapOn = false;
        achievementTimeOn = false;
        achievementScepterOn = false;
        achievementMirrorOn = false;
        achievementVaseOn = false;
        alwaysOnTime = true;
        
        achievementScrollsOn = false;
        achievementScrollsNumber = 0;

        callbackDelegate = delegate()
        {
            PlayGame();
        };
    }

	/*****************************/

    public void PlayGame()
    {
        gameMode = GameMode.Playing;
        useButton = true;
        // Allows the trap achievement once per run.
        alreadyShownInThisCampaign = false;
        // A fresh run takes its checkpoint at zero, so a reload during level 1 restores score 0
        // and empty counters.
        reSetScoreValue = 0;
        reSetAchievementObjectsValue = 0;
        reSetAchievementScrollValue = 0;
        // Lets the level 5 hint play once in this run.
        reLoadText = false;
        // The HUD first shows the values left by the menu reset; LoadNextLevel and
        // FinishLoadingNextLevel later replace time and crystal totals with the level's own.
        SendMessage("SetScore", totalScore.ToString());
        SendMessage("SetTime", totalTime.ToString());
        SendMessage("SetMagicCrystals", collectedMagicCrystals + "/" + totalMagicCrystals);
        SendMessage("SetGameText", levelText+" " + currentLevel);

        // Only a run starting at level 1 queues the movement hint. Both branches load
        // saveCurrentLevel.
        if (saveCurrentLevel == 1)
        {
            StartCoroutine(LoadNextLevel());
            StartCoroutine(ShowInstructionText());
        }
        else
        {
            StartCoroutine(LoadNextLevel());
        }
    }
	
    public void DressingRoom()
    {
        gameMode = GameMode.Loading;
        useButton = true;
        FadeToBlack();
        callbackDelegate = delegate()
        {
            LoadDressingRoom();
        };
    }

    public void Achievements()
    {
        gameMode = GameMode.Loading;
        useButton = true;
        FadeToBlack();
        callbackDelegate = delegate()
        {
            LoadAchievements();
        };
    }

    public void Passkey()
    {
        gameMode = GameMode.Loading;
        useButton = true;
        FadeToBlack();
        callbackDelegate = delegate()
        {
            LoadPasskey();
        };
    }

    public void LoadDressingRoom()
    {
        Application.LoadLevel("DressingRoom");
    }

    public void LoadPasskey()
    {
        Application.LoadLevel("Passkey");
    }

    public void LoadAchievements()
    {
        Application.LoadLevel("Achievements");
    }

	/*****************************/
	
    public void HighScore()
    {
        gameMode = GameMode.Loading;
        useButton = true;
        SendMessage("HideInGameUI");
		
        // playMenuMusic is a one-shot request, set by GoToHighScore or by the level 16 purchase
        // stop. It is cleared before the coroutine starts, so a repeated call does not queue the
        // music twice.
        if (playMenuMusic == true)
        {
            playMenuMusic = false;
            StartCoroutine(PlayMusicMenu());
        }
        
        Application.LoadLevel("HighScore");
    }

    public void BackToMenu()
    {
        // Dropping any pending step keeps it from running when the menu's fade from black
        // completes, since FadeFromBlackFinished also runs the callback.
        callbackDelegate = null;
        LoadMainMenu();
    }
	
    public void DeleteAchievements()
    {
        callbackDelegate = null;
        
        achievementGameOn = false;
        achievementObjectsOn = false;
        achievementLifeOn = false;
        achievementTrapOn = false;
        achievementTimeOn = false;
        achievementScrollsOn = false;
        achievementScepterOn = false;
        achievementMirrorOn = false;
        achievementVaseOn = false;
        allThreeItemAchFound = false;
        
        
        // Writes all ten flags as 0 and saves at once. The counters achievementObjectsNumber and
        // achievementScrollsNumber are not touched.
        PlayerPrefs.SetInt("ShowGame", achievementGameOn ? 1 : 0);
        PlayerPrefs.SetInt("ShowObjects", achievementObjectsOn ? 1 : 0);
        PlayerPrefs.SetInt("ShowLife", achievementLifeOn ? 1 : 0);
        PlayerPrefs.SetInt("ShowTrap", achievementTrapOn ? 1 : 0);
        PlayerPrefs.SetInt("ShowTime", achievementTimeOn ? 1 : 0);
        PlayerPrefs.SetInt("ShowScrolls", achievementScrollsOn ? 1 : 0);
        PlayerPrefs.SetInt("ShowScepter", achievementScepterOn ? 1 : 0);
        PlayerPrefs.SetInt("ShowMirror", achievementMirrorOn ? 1 : 0);
        PlayerPrefs.SetInt("ShowVase", achievementVaseOn ? 1 : 0);
        PlayerPrefs.SetInt("ThreeItemAch", allThreeItemAchFound ? 1 : 0);
        PlayerPrefs.Save();
        
        // Reloading the Achievements scene lets it redraw from the cleared flags.
        Application.LoadLevel("Achievements");
    }

    public void HighScoreQuit()
    {
        StartCoroutine(GoToHighScore());
    }

    public IEnumerator GoToHighScore()
    {
        // Set before HighScore runs, so that HighScore restarts the menu music.
        playMenuMusic = true;
        
        FadeToBlack();
        
        // Half a second covers the 0.25-second fade before the scene changes.
        yield return new WaitForSeconds(0.50f);
        
        HighScore();
        SendMessage("SetGameText", string.Empty);
        // Stops any effect sound carried over from the level.
        MusicManager.Instance.StopFX();
    }

    /// <summary>
    /// On level 10 a Yes answer resumes play in place. It shows the level text, grants 5000 points,
    /// starts the clock and restores the buttons, input and pausing. On any other level it returns
    /// to the menu.
    /// </summary>
    public void RatingYes()
    {
        if(currentLevel == 10)
        {
            showButtonsNow = false;
            SendMessage("SetGameText", string.Empty);
            SendMessage("SetGameText", levelText + " " + currentLevel + "\nPasskey: LAUT");
            StartCoroutine(DeleteLevelText());
            UpdateScore(5000);
            InvokeRepeating("UpdateTime", 1, 1);
            GameObject UIB = GameObject.Find("UI-Buttons");
            UIB.GetComponent < ButtonInGameControl > ().MoveInsideScreen();
            PauseMenu.canPause = true;
            gotHit = false;
        }
        // Saving the rating keeps FinishLoadingNextLevel from showing the level 10 prompt again.
        ratedYet = true;
        PlayerPrefs.SetInt("ShowRate", ratedYet ? 1 : 0);
        PlayerPrefs.Save();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.talraRix.PrincessLullabyFree&hl=en");
        if (currentLevel != 10)
        {
            Application.LoadLevel("Menu");
        }
    }

    public void RatingNo()
    {
        // Resumes level 10 as RatingYes does, but without the 5000 points. It hides the prompt
        // buttons, shows the title and passkey for 3 seconds, and brings back the clock, the
        // buttons and pausing.
        showButtonsNow = false;
        SendMessage("SetGameText", string.Empty);
        SendMessage("SetGameText", levelText + " " + currentLevel + "\nPasskey: LAUT");
        StartCoroutine(DeleteLevelText());
        // Saving the refusal keeps the prompt from coming back on later loads of level 10.
        alreadyAskedForRating = true;
        PlayerPrefs.SetInt("ShowRate2", alreadyAskedForRating ? 1 : 0);
        PlayerPrefs.Save();
        // The clock starts here because FinishLoadingNextLevel did not call InvokeRepeating while
        // the prompt was up. The first tick comes after 1 s.
        InvokeRepeating("UpdateTime", 1, 1);
        GameObject UIB = GameObject.Find("UI-Buttons");
        UIB.GetComponent < ButtonInGameControl > ().MoveInsideScreen();
        PauseMenu.canPause = true;
        gotHit = false;
    }

    public void ContinueGame()
    {
        gameMode = GameMode.Playing;
        useButton = true;
        FadeToBlack();
        // Restores the checkpoint that Awake read from PlayerPrefs, or that the last passed level
        // wrote, and then loads saveCurrentLevel. startedFromBeginning is left alone, so
        // achievements count only if Campaign ran earlier in this session.
        totalScore = reSetScoreValue;
        achievementObjectsNumber = reSetAchievementObjectsValue;
        achievementScrollsNumber = reSetAchievementScrollValue;
        StartCoroutine(LoadNextLevel());
    }
	
    /***************************/

    public void LeftActivated()
    {
        // Input is accepted only while Playing, with no hit in progress and no other action flag
        // raised, so only one action at a time reaches the player.
        if (gameMode != GameMode.Playing) return;

        if (leftButton) return;
        // This blocks a repeat of the same direction for 0.5 s, even after something else has
        // lowered leftButton.
        if (leftButtonPressed) return;

        if (gotHit) return;
        if (gotHitStart) return;

        if (interactButton) return;
        if (downButton) return;
        if (upButton) return;
        if (rightButton) return;
        if (pauseButton) return;
        if (undoButton) return;

        // While a magic crystal is carried, only the direction already faced is accepted, so
        // turning is refused.
        if (hasMagicCrystal)
        if (!facingLeft) return;
       
        leftButton = true;
        leftButtonPressed = true;

        // Each accepted press starts its own timer, and any timer clears all four Pressed flags.
        // So if a second direction is pressed 0.4 s after the first, its guard is lifted only 0.1
        // s later.
        StartCoroutine(AllowPressingDirectionButton());
    }

    public void RightActivated()
    {
        // Same gate as LeftActivated, but with the right-facing check for a carried crystal.
        if (gameMode != GameMode.Playing) return;

        if (rightButton) return;
        if (rightButtonPressed) return;

        if (gotHit) return;
        if (gotHitStart) return;

        if (interactButton) return;
        if (downButton) return;
        if (upButton) return;
        if (pauseButton) return;
        if (leftButton) return;
        if (undoButton) return;

        if (hasMagicCrystal)
        if (!facingRight) return;
		
        rightButton = true;
        rightButtonPressed = true;

        StartCoroutine(AllowPressingDirectionButton());
    }
	/*****************************/
    public void UpActivated()
    { 
        // Same gate as LeftActivated, but with the up-facing check for a carried crystal.
        if (gameMode != GameMode.Playing) return;

        if (upButton) return;
        if (upButtonPressed) return;

        if (gotHit) return;
        if (gotHitStart) return;

        if (interactButton) return;
        if (downButton) return;
        if (pauseButton) return;
        if (rightButton) return;
        if (leftButton) return;
        if (undoButton) return;

        if(hasMagicCrystal)
        if (!facingUp) return;
		
        upButton = true;
        upButtonPressed = true;

        StartCoroutine(AllowPressingDirectionButton());
    }

    public void DownActivated()
    {
        // Same gate as LeftActivated, but with the down-facing check for a carried crystal.
        if (gameMode != GameMode.Playing) return;

        if (downButton) return;
        if (downButtonPressed) return;

        if (gotHit) return;
        if (gotHitStart) return;

        if (interactButton) return;
        if (pauseButton) return;
        if (upButton) return;
        if (rightButton) return;
        if (leftButton) return;
        if (undoButton) return;

        if(hasMagicCrystal)
        if (!facingDown) return;
		
        downButton = true;
        downButtonPressed = true;

        StartCoroutine(AllowPressingDirectionButton());
    }
	/*****************************/

    public void InteractActivated()
    {
        // Interact has no Pressed guard and no crystal check. It is refused only while another
        // flag is up or a hit is in progress.
        if (gameMode != GameMode.Playing) return;

        if (interactButton) return;

        if (gotHit) return;
        if (gotHitStart) return;

        if (pauseButton) return;
        if (downButton) return;
        if (upButton) return;
        if (rightButton) return;
        if (leftButton) return;
        if (undoButton) return;

        interactButton = true;
    }
	/*****************************/

    public void PauseActivated()
    {
        // Pause is gated like interact. Once it is raised, every other button stays locked until
        // something lowers pauseButton.
        if (gameMode != GameMode.Playing) return;

        if (pauseButton) return;

        if (gotHit) return;
        if (gotHitStart) return;

        if (interactButton) return;
        if (downButton) return;
        if (upButton) return;
        if (rightButton) return;
        if (leftButton) return;
        if (undoButton) return;

        pauseButton = true;
    }
	/********************************/

    public void UndoActivated()
    {
        if (gameMode != GameMode.Playing) return;
        
        if (undoButton) return;

        if (gotHit) return;
        if (gotHitStart) return;

        if (interactButton) return;
        if (downButton) return;
        if (upButton) return;
        if (rightButton) return;
        if (leftButton) return;

        // Undo is also refused while any moving flag is set, so it cannot start during a step.
        if (pauseButton) return;
        if (movingLeft) return;
        if (movingRight) return;
        if (movingUp) return;
        if (movingDown) return;

        if (hasMagicCrystal)
        
        undoButton = true;
    }
	/*********************/
    private IEnumerator AllowPressingDirectionButton()
    {
        // Ends the repeat guard for all four directions at once, whichever press started this
        // timer.
        yield return new WaitForSeconds(0.50f);
        leftButtonPressed = false;
        rightButtonPressed = false;
        upButtonPressed = false;
        downButtonPressed = false;
    }

    public void CrystalHitWall()
    {
        // GameObject.Find needs an active object named exactly Princess in the loaded scene. It
        // returns null otherwise, and the GetComponent call then throws.
        GameObject GO = GameObject.Find("Princess");
        GO.GetComponent < PlayerControl > ().MagicCrystalWall();
    }

    public void CrystalHitElecField()
    {
        GameObject GO = GameObject.Find("Princess");
        GO.GetComponent < PlayerControl > ().PlayHitSoundElecField();
    }

    public void UpdateKeyDoor(int key)
    {
        // The argument is added, so a negative value spends keys: holding 2 and passing -1 leaves
        // 1, shown as x1.
        hasKeyDoor = hasKeyDoor + key;

        GameObject GO = GameObject.Find("HUDKeyDoor");
        // The HUD element is reset before its new label is sent. The chest and scroll methods
        // below follow the same order.
        GO.GetComponent < HUDControl > ().ReSetHUDKeyDoor();

        SendMessage("SetKeyDoor", "x" + hasKeyDoor.ToString());
    }

    public void UpdateKeyChest(int key)
    {
        hasKeyChest = hasKeyChest + key;

        GameObject GO = GameObject.Find("HUDKeyChest");
        GO.GetComponent < HUDControl > ().ReSetHUDKeyChest();

        SendMessage("SetKeyChest", "x" + hasKeyChest.ToString());
    }

    public void UpdateMagicScroll(int scroll)
    {
        hasMagicScroll = hasMagicScroll + scroll;

        GameObject GO = GameObject.Find("HUDMagicScroll");
        GO.GetComponent < HUDControl > ().ReSetHUDMagicScroll();

        SendMessage("SetMagicScroll", "x" + hasMagicScroll.ToString());
    }

    public void UpdateMagicCrystal(int magicCrystal)
    {
        collectedMagicCrystals += magicCrystal;
        SendMessage("SetMagicCrystals", collectedMagicCrystals + "/" + totalMagicCrystals);

        // Using >= rather than == means a count pushed past the total still completes the level.
        if (collectedMagicCrystals >= totalMagicCrystals)
        {
            // Level 51 does not end on its crystals. It shows the completed text, pays the 25000
            // level points and switches off the electric field, and the level carries on.
            if(currentLevel==51)
            {
                SendMessage("SetGameText", completedText+"\n"+completedScore);
                UpdateScore(scoreLevel);
                StartCoroutine(DeleteLevelText());
                GameObject elecField = GameObject.Find("ElecField");
                elecField.GetComponent < ObjectControlAnim2 > ().ElecFieldDeactivated();
            } else
        {
            StartCompletedLevel();
            }
        }
    }

    public void StartCompletedLevel()
    {
        // Freezes play: pausing is off, gotHit makes every Activated method refuse input, and
        // levelCompleted stops UpdateTime from counting down until FinishCompletedLevel sets
        // addTimeBonus.
        PauseMenu.canPause = false;
        gotHit = true;
        levelCompleted = true;
        GameObject GO = GameObject.Find("Princess");
        GO.GetComponent < PlayerControl > ().NotMoving();
        MusicManager.Instance.StopLevelMusic();
        MusicManager.Instance.StartFX(levelCompletedSound);
    }

    public void FinishCompletedLevel()
    {
        SendMessage("SetGameText", completedText + "\n" + completedScore);
        // scoreLevel has to stay equal to the amount written in completedScore, which is shown on
        // the line above.
        UpdateScore(scoreLevel);
        addTimeBonus = true;
        // If the clock has already reached 0, its repeating tick was cancelled, so one direct
        // UpdateTime call is needed to enter the bonus path. Otherwise the next regular tick does
        // it.
        if (timeRunOut)
        {
            UpdateTime();
        }
    }

    public void FinishCompletedLastLevel()
    {
        StartCoroutine(WaitBeforeFinishingLastLevel());
    }

    private IEnumerator WaitBeforeFinishingLastLevel()
    {
        yield return new WaitForSeconds(2f);
		
        // Counts the conditions met and multiplies by 35000. All three met gives 3 × 35000 =
        // 105000; only the finished run gives 35000; a run not started from level 1 gets nothing
        // and no text.
        addAchievementScore = 0;
        if (startedFromBeginning == true && totalLivesKept == true)
        {
            addAchievementScore = addAchievementScore + 1;

            // Show Achievement
            GameObject go = GameObject.Find("AchLife 1");
            go.GetComponent < AchievementControl > ().ShowAchLife();

            // Save Achievement
            achievementLifeOn = true;
            PlayerPrefs.SetInt("ShowLife", achievementLifeOn ? 1 : 0);
        }

        if (startedFromBeginning == true && alwaysOnTime == true)
        {
            addAchievementScore = addAchievementScore + 1;
			
            // Show Achievement
            GameObject go = GameObject.Find("AchTime 1");
            go.GetComponent < AchievementControl > ().ShowAchTime();
			
			// Save Achievement
            achievementTimeOn = true;
            PlayerPrefs.SetInt("ShowTime", achievementTimeOn ? 1 : 0);
        }
		
        if (startedFromBeginning == true)
        {
            addAchievementScore = addAchievementScore + 1;
            addAchievementScore = achievementScore * addAchievementScore;
			
            // Show Achievement
            GameObject go = GameObject.Find("AchPearl 1");
            go.GetComponent < AchievementControl > ().ShowAchPearl();
            UpdateScore(addAchievementScore);
            SendMessage("SetGameText", achievementText + "\n+" + addAchievementScore);
            StartCoroutine(DeleteAchievementText());
			
			// Save Achievement
            achievementGameOn = true;
            PlayerPrefs.SetInt("ShowGame", achievementGameOn ? 1 : 0);
        }
        
        // One save covers all the flags set above.
        PlayerPrefs.Save();
		
        // DeleteAchievementText clears the achievement text after 2.5 s. The congratulations text
        // follows at 3.5 s and stands for 1.5 s before the time bonus starts.
        yield return new WaitForSeconds(3.5f);
        
        SendMessage("SetGameText", congratulationsText);
        
        yield return new WaitForSeconds(1.5f);
        
        // The remaining seconds are then turned into points as on any level. On level 51,
        // UpdateTime calls Credits at the end instead of loading another level.
        addTimeBonus = true;

        if (timeRunOut)
        {
            UpdateTime();
        }
    }

    public void ReStartCountDown()
    {
        // Resumes the 1-second ticks after 0.1 s instead of a full second.
        InvokeRepeating("UpdateTime", 0.10f, 1.0f);
    }

	/*****************************/

	/*****************************/

    public void UpdateTrap()
    {
        // alreadyShownInThisCampaign limits the trap award to the first trap of a run; PlayGame
        // resets it.
        if (startedFromBeginning == true && alreadyShownInThisCampaign == false)
        {   
            alreadyShownInThisCampaign = true;

            // Show Achievement
            GameObject go = GameObject.Find("AchTrap 1");
            go.GetComponent < AchievementControl > ().ShowAchTrap();
            UpdateScore(achievementScore);
            SendMessage("SetGameText", achievementText + "\n+" + achievementScore);
            StartCoroutine(DeleteAchievementText());
            
            // Save Achievement
            achievementTrapOn = true;
            PlayerPrefs.SetInt("ShowTrap", achievementTrapOn ? 1 : 0);
            
            PlayerPrefs.Save();
        }
    }

    public void UpdateObjects()
    {
        // The counter grows in every mode. The achievement fires only in a campaign started from
        // level 1, on the call that brings the count to 333.
        achievementObjectsNumber = achievementObjectsNumber + 1;

        // Testing with == makes the award fire on exactly one call. ReLoadLevel rolls the counter
        // back to the level-start checkpoint, so objects counted on a failed attempt are taken off
        // again.
        if (startedFromBeginning == true && (achievementObjectsNumber == 333))
        {   
            // Show Achievement
            GameObject go = GameObject.Find("AchObjects 1");
            go.GetComponent < AchievementControl > ().ShowAchObjects();
            UpdateScore(achievementScore);
            SendMessage("SetGameText", achievementText + "\n+" + achievementScore);
            StartCoroutine(DeleteAchievementText());
            
            // Save Achievement
            achievementObjectsOn = true;
            PlayerPrefs.SetInt("ShowObjects", achievementObjectsOn ? 1 : 0);
            
            PlayerPrefs.Save();
        }
    }

    public void UpdateScrolls()
    {
        achievementScrollsNumber = achievementScrollsNumber + 1;

        // Fires on the fifth scroll of an eligible run, counted across levels and rolled back on
        // reloads as with objects.
        if (startedFromBeginning == true && (achievementScrollsNumber == 5))
        {   
            // Show Achievement
            GameObject go = GameObject.Find("AchScrolls 1");
            go.GetComponent < AchievementControl > ().ShowAchScrolls();
            UpdateScore(achievementScore);
            SendMessage("SetGameText", achievementText + "\n+" + achievementScore);
            StartCoroutine(DeleteAchievementText());
            
            // Save Achievement
            achievementScrollsOn = true;
            PlayerPrefs.SetInt("ShowScrolls", achievementScrollsOn ? 1 : 0);

            PlayerPrefs.Save();
        }
    }

    public void UpdateScepter()
    {   
        // Awards every time it is called in an eligible run; unlike the trap award, there is no
        // once-only guard.
        if (startedFromBeginning == true)
        {
            // Show Achievement
            GameObject go = GameObject.Find("AchScepter 1");
            go.GetComponent < AchievementControl > ().ShowAchScepter();
            UpdateScore(achievementScore);
            SendMessage("SetGameText", achievementText + "\n+" + achievementScore);
            StartCoroutine(DeleteAchievementText());
            
            // Save Achievement
            achievementScepterOn = true;
            PlayerPrefs.SetInt("ShowScepter", achievementScepterOn ? 1 : 0);
        
            PlayerPrefs.Save();
        }
    }

    public void UpdateMirror()
    {   
        if (startedFromBeginning == true)
        {
            // Show Achievement
            GameObject go = GameObject.Find("AchMirror 1");
            go.GetComponent < AchievementControl > ().ShowAchMirror();
            UpdateScore(achievementScore);
            SendMessage("SetGameText", achievementText + "\n+" + achievementScore);
            StartCoroutine(DeleteAchievementText());

            // Save Achievement
            achievementMirrorOn = true;
            PlayerPrefs.SetInt("ShowMirror", achievementMirrorOn ? 1 : 0);
        
            PlayerPrefs.Save();
        }
    }

    public void UpdateVase()
    {   
        if (startedFromBeginning == true)
        {
            // Show Achievement
            GameObject go = GameObject.Find("AchVase 1");
            go.GetComponent < AchievementControl > ().ShowAchVase();
            UpdateScore(achievementScore);
            SendMessage("SetGameText", achievementText + "\n+" + achievementScore);
            StartCoroutine(DeleteAchievementText());
            
            // Save Achievement
            achievementVaseOn = true;
            PlayerPrefs.SetInt("ShowVase", achievementVaseOn ? 1 : 0);

            // The combined flag is set only here, so it is recorded only when the vase comes after
            // the scepter and the mirror. It opens the route from level 45 to the secret level 52.
            if (achievementScepterOn == true && achievementMirrorOn == true)
            {
                allThreeItemAchFound = true;
                PlayerPrefs.SetInt("ThreeItemAch", allThreeItemAchFound ? 1 : 0);
            }
            
            PlayerPrefs.Save();
        }
    }

	/*****************************/

    private int scoreTime = 10;

    public void UpdateTime()
    {
		// Ticks keep arriving while paused but change nothing.
		if (gameMode == GameMode.Paused)
			return;		
		
        // Normal mode, before the bonus count starts.
        if (!addingTimeBonus)
        {
            // On a normal tick a pending time pickup adds 51 before the usual 1 is taken off, so
            // the display rises by 50: 120 becomes 170.
            if (increaseTime)
            {
                increaseTime = false;
                totalTime = totalTime + 51;
            }
            if (!addTimeBonus)
            {
                // After the last crystal, and until addTimeBonus is set, the clock stands still.
                if (levelCompleted) return;
                totalTime = totalTime - 1;

                // alwaysOnTime follows the current clock and does not remember a dip. Going from
                // 50 to 49 clears it, and a pickup that lifts 49 to 99 sets it again.
                if (alwaysOnTime == true && totalTime < 50)
                {
                    alwaysOnTime = false;
                }
                else if (alwaysOnTime == false && totalTime >= 50)
                {
                    alwaysOnTime = true;
                }

                // At 0 the ticks stop and timeRunOut is set. The level does not end here;
                // timeRunOut later makes the bonus path skip its decrement and the final 10
                // points.
                if (totalTime <= 0)
                {
                    CancelInvoke("UpdateTime");
                    timeRunOut = true;
                }
            }
            else
            {
                // This is the first tick after addTimeBonus. The 1-second ticks stop, and after
                // WaitTime's 3.5 s, TimeBonus restarts them every 0.01 s in bonus mode.
                showTimeBonusText = true;               
                CancelInvoke("UpdateTime");
                StartCoroutine (WaitTime ());
            }

            SendMessage("SetTime", totalTime.ToString());
        }
        else
        {
            // Bonus mode: each tick takes off one second and, while time is left, pays 10 points
            // with a sound. With 120 s left, 119 ticks pay 1190 and the tick that reaches 0 pays
            // the last 10, so 1200 in all, or 10 per second.
            if (!timeRunOut)
            {
                totalTime = totalTime - 1;
            }

            SendMessage("SetTime", totalTime.ToString());

            if (totalTime <= 0)
            {
                CancelInvoke("UpdateTime");
                // A clock that had already run out gives no final 10 points.
                if (!timeRunOut)
                {
                    UpdateScore(scoreTime);
                }

                // Level 51 ends the game with the Credits screen. Every other level saves a
                // checkpoint and loads the next.
                if (currentLevel != 51)
                {
                    // The checkpoint is taken after the bonus, so a later ReLoadLevel or
                    // ContinueGame starts the next level with this score and these counters.
                    reSetScoreValue = totalScore;
                    reSetAchievementObjectsValue = achievementObjectsNumber;
                    reSetAchievementScrollValue = achievementScrollsNumber;

                    // Level order with the secret level: 45 goes to 52 only if all three items
                    // were found, 52 returns to 46, and every other level goes up by one. For
                    // example 44, 45, 52, 46, 47.
                    if (currentLevel == 45 && allThreeItemAchFound == true)
                    {
                        currentLevel = 52;
                    }
                    else if (currentLevel == 52)
                    {
                        currentLevel = 46;
                    }
                    else
                    {
                        currentLevel++;
                    }

                    saveCurrentLevel = currentLevel;
                    
                    PlayerPrefs.SetInt("CurrentScore", reSetScoreValue);
                    PlayerPrefs.SetInt("CurrentAchievementObjects", reSetAchievementObjectsValue);
                    PlayerPrefs.SetInt("CurrentAchievementScrolls", reSetAchievementScrollValue);
                    PlayerPrefs.SetInt("CurrentLevel", saveCurrentLevel);
                    PlayerPrefs.Save();
                    
                    // LoadNextLevel waits 2 s and then fades and sets up the level just saved.
                    StartCoroutine(LoadNextLevel());
                }
                else
                {
                    Credits();
                }
            }
            else
            {
                MusicManager.Instance.StartFXSecond(bonusTimeSound);
                UpdateScore(scoreTime);
            }
        }
    }
	
	/*****************************/

    private IEnumerator WaitTillShowBuyText()
    {
        // Used on level 16 without the unlock. The buttons are already off screen and the clock
        // was never started, so play stays halted while this text and the buttons gated by
        // showButtonsNow are shown.
        yield return new WaitForSeconds(1.5f);
        SendMessage("SetGameText", "Thank you for playing Princess Lullaby.\nGet all 51 levels + secret level now!");
        showButtonsNow = true;
    }

    private IEnumerator WaitTillShowRateText()
    {
        yield return new WaitForSeconds(0.5f);
        // The 5000 reward announced here is paid by RatingYes.
        SendMessage("SetGameText", "Rate game now!\nReward: +5000 coins");
        showButtonsNow = true;
    }

    public void TimeBonus()
    {
        showTimeBonusText = false;

        // addingTimeBonus switches UpdateTime to bonus mode. The ticks start after 0.5 s and then
        // repeat every 0.01 s.
        addingTimeBonus = true;

        InvokeRepeating("UpdateTime", 0.50f, 0.01f);
    }

	/*****************************/

    public void UpdateScore(int score)
    {
        // Caps the score at 9999999. Once it is there, further calls return without a HUD update.
        if (totalScore >= 9999999)
        {
            return;
        }
        
        // Comparing against the room left, rather than the sum, keeps totalScore + score from
        // overflowing int. From 9990000, adding 25000 finds 9999 ≤ 25000 and sets exactly 9999999.
        if ((9999999 - totalScore) <= score)
        {
            totalScore = 9999999;
            SendMessage("SetScore", totalScore.ToString());
        }
        else
        {
            totalScore = totalScore + score;
            SendMessage("SetScore", totalScore.ToString());
        }
    }

    public void DestroyKnight()
    {
        // The trap flame, the moving wall and the princess are found by exact object name, and
        // each must exist in the current level.
        GameObject GO = GameObject.Find("TrapFlame");
        GO.GetComponent < ObjectControlAnim > ().ActivateTrapFlame();
    }

    public void ActivateWall()
    {
        GameObject GO = GameObject.Find("MovingWall");
        GO.GetComponent < ObjectControl > ().MoveWallNow();
    }

    public void EnemyHit()
    {
        // Pausing is switched off at the hit; FinishLoadingNextLevel turns it back on after the
        // level reloads.
        PauseMenu.canPause = false;
        GameObject GO = GameObject.Find("Princess");
        GO.GetComponent < PlayerControl > ().Hit();
    }

    public void TookSetMagicCrystal()
    {
        GameObject GO = GameObject.Find("Princess");
        GO.GetComponent < PlayerControl > ().AnimateIdle();
    }

    public void ReLoadLevel()
    {

        // Stops the old clock and rolls score and counters back to the level-start checkpoint.
        // saveCurrentLevel has not advanced, so LoadNextLevel restarts the same level.
        CancelInvoke("UpdateTime");
        
        totalScore = reSetScoreValue;
        achievementObjectsNumber = reSetAchievementObjectsValue;
        achievementScrollsNumber = reSetAchievementScrollValue;
        
        elecFieldOff = false;
        StartCoroutine(LoadNextLevel());
    }

	/*****************************/

    private IEnumerator LoadNextLevel()
    {
        // Callers get a 2-second pause before the screen fades.
        yield return new WaitForSeconds(2.00f);

        FadeToBlack();
		
        // The first level load ever saves the flag that ShowContinue is read from.
        if (gamePlayed == false)
        {
            gamePlayed = true;
            PlayerPrefs.SetInt("ShowContinue", gamePlayed ? 1 : 0);
            PlayerPrefs.Save();
        }
        
        // The level always comes from saveCurrentLevel, so ReLoadLevel repeats a level and
        // UpdateTime advances one only through what it stored there.
        currentLevel = saveCurrentLevel;

        // A saved secret level without the three-item flag, for example after DeleteAchievements,
        // falls back to 46.
        if (currentLevel == 52 && allThreeItemAchFound == false)
        {
            currentLevel = 46;
        }

        addTimeBonus = false;
        addingTimeBonus = false;
        levelCompleted = false;
        facingLeft = false;
        facingRight = false;
        facingUp = false;
        facingDown = true;
        movingLeft = false;
        movingRight = false;
        movingUp = false;
        movingDown = false;
        turnedLeft = false;
        turnedRight = false;
        turnedDown = false;
        turnedUp = false;
        SendMessage("SetGameText", string.Empty);
        timeRunOut = false;
        hasKeyDoor = 0;
        hasKeyChest = 0;
        hasMagicScroll = 0;
		
        // Crystal count and time rise with the level. Level 30 falls in the 28-and-up row, so 8
        // crystals and 499 s; level 51 gets 15 and 799; the secret level 52 needs only 1 crystal
        // and gets 999 s.
        if (currentLevel >= 52)
        {
            totalMagicCrystals = 1;
            totalTime = 999;
        }
        else if (currentLevel >= 51)
        {
            totalMagicCrystals = 15;
            totalTime = 799;
        }
        else if (currentLevel >= 49)
        {
            totalMagicCrystals = 14;
            totalTime = 799;
        }
        else if (currentLevel >= 47)
        {
            totalMagicCrystals = 13;
            totalTime = 699;
        }
        else if (currentLevel >= 44)
        {
            totalMagicCrystals = 12;
            totalTime = 699;
        }
        else if (currentLevel >= 41)
        {
            totalMagicCrystals = 11;
            totalTime = 599;
        }
        else if (currentLevel >= 37)
        {
            totalMagicCrystals = 10;
            totalTime = 599;
        }
        else if (currentLevel >= 32)
        {
            totalMagicCrystals = 9;
            totalTime = 499;
        }
        else if (currentLevel >= 28)
        {
            totalMagicCrystals = 8;
            totalTime = 499;
        }
        else if (currentLevel >= 24)
        {
            totalMagicCrystals = 7;
            totalTime = 399;
        }
        else if (currentLevel >= 17)
        {
            totalMagicCrystals = 6;
            totalTime = 399;
        }
        else if (currentLevel >= 12)
        {
            totalMagicCrystals = 5;
            totalTime = 299;
        }
        else if (currentLevel >= 6)
        {
            totalMagicCrystals = 4;
            totalTime = 299;
        }
        else
        {
            totalMagicCrystals = 3;
            totalTime = 199;
        }
        
        putMagicCrystalOnSpot = false;
        magicCrystal1SpotFinished = false;
        magicCrystal2SpotFinished = false;
        magicCrystal3SpotFinished = false;
        magicCrystal4SpotFinished = false;
        magicCrystal5SpotFinished = false;
        magicCrystal6SpotFinished = false;
        magicCrystal7SpotFinished = false;
        magicCrystal8SpotFinished = false;
        magicCrystal9SpotFinished = false;
        magicCrystal10SpotFinished = false;
        magicCrystal11SpotFinished = false;
        magicCrystal12SpotFinished = false;
        magicCrystal13SpotFinished = false;
        magicCrystal14SpotFinished = false;
        magicCrystal15SpotFinished = false;
        
        // LevelManager loads the new level scene when the fade to black completes, about 0.25 s
        // after FadeToBlack. The HUD setup follows 1.5 s after this point.
        callbackDelegate = delegate()
        {
            LevelManager.Instance.NextLevel();
        };
	StartCoroutine(FinishLoadingNextLevel());
    }

	/*****************************/
	
	private IEnumerator FinishLoadingNextLevel()
	{
	    yield return new WaitForSeconds(1.50f);
	    
	    if (hasMagicCrystal)
	    {
	        hasMagicCrystal = false;
	    }
	    
	    // The crystal count resets here, after the new scene is in place, rather than in
	    // LoadNextLevel.
	    collectedMagicCrystals = 0;
	    
	    SendMessage("SetMagicCrystals", collectedMagicCrystals+"/"+totalMagicCrystals);
	    SendMessage("SetTime", totalTime.ToString());
	    
	    // On level 10 after a rating, 5000 is added directly on each load of the level, reloads
	    // included.
	    if (currentLevel == 10 && ratedYet == true)
	    {
	        totalScore = totalScore + 5000;
	    }
	    
	    SendMessage("SetScore", totalScore.ToString());
	    SendMessage("SetMagicScroll", "x" + hasMagicScroll.ToString());
	    SendMessage("SetKeyChest", "x" + hasKeyChest.ToString());
	    SendMessage("SetKeyDoor", "x" + hasKeyDoor.ToString());
	    
	    // There are three outcomes. Level 16 without the unlock stops for the purchase screen and
	    // requests menu music. Level 10, not yet rated or refused, stops for the rating prompt.
	    // Any other level starts normally. The two stops skip the clock, the UI and pausing, so
	    // play resumes only through their own handlers.
	    if (currentLevel == 16 && allLevelsUnlocked == false)
	    {
	        GameObject UIB = GameObject.Find("UI-Buttons");
	        UIB.GetComponent < ButtonInGameControl > ().MoveOutsideScreen();
	        playMenuMusic = true;
	        StartCoroutine(WaitTillShowBuyText());
	    }
		else if (currentLevel == 10 && alreadyAskedForRating == false && ratedYet == false)
	    {
	        GameObject UIB = GameObject.Find("UI-Buttons");
	        UIB.GetComponent < ButtonInGameControl > ().MoveOutsideScreen();
	        StartCoroutine(WaitTillShowRateText());
	    }
	    else
	    {
	        StartCoroutine(PlayMusicLevel());
		
	        // Level 1 shows only its title; every later level also shows its four-letter passkey
	        // from the chain below.
	        if (currentLevel == 1)
	        {
	            SendMessage("SetGameText", levelText+" " + currentLevel);
	        }
        	else
        	{
				if (currentLevel == 2)
		        {
		            passkey = "QFRT";
		        }
		        else if (currentLevel == 3)
		        {
		            passkey = "XVBM";
		        }
		        else if (currentLevel == 4)
		        {
		            passkey = "TOCZ";
		        }
		        else if (currentLevel == 5)
		        {
		            passkey = "PODR";
		            
		            // Level 5 queues the trap hint once per run; PlayGame clears reLoadText.
		            if (reLoadText == false)
		            {
		                reLoadText = true;
		                StartCoroutine(ShowInstructionText());
		            }
		        }
		        else if (currentLevel == 6)
		        {
		            passkey = "GLYU";
		        }
		        else if (currentLevel == 7)
		        {
		            passkey = "ZPER";
		        }
		        else if (currentLevel == 8)
		        {
		            passkey = "MNSL";
		        }
		        else if (currentLevel == 9)
		        {
		            passkey = "AUGX";
		        }
		        else if (currentLevel == 10)
		        {
		            passkey = "GHTR";
		        }
		        else if (currentLevel == 11)
		        {
		            passkey = "QWSE";
		        }
		        else if (currentLevel == 12)
		        {
		             passkey = "PUBZ";
		        }
		        else if (currentLevel == 13)
		        {
		             passkey = "JILP";
		        }
		        else if (currentLevel == 14)
		        {
		             passkey = "ESCH";
		        }
		        else if (currentLevel == 15)
		        {
		             passkey = "WIOS";
		        }
		        else if (currentLevel == 16)
		        {
		             passkey = "SAZC";
		        }
		        else if (currentLevel == 17)
		        {
		             passkey = "CVBW";
		        }
		        else if (currentLevel == 18)
		        {
		             passkey = "AERG";
		        }
		        else if (currentLevel == 19)
		        {
		             passkey = "QWSM";
		        }
		        else if (currentLevel == 20)
		        {
		             passkey = "OIPF";
		        }
		        else if (currentLevel == 21)
		        {
		             passkey = "LGYT";
		        }
		        else if (currentLevel == 22)
		        {
		             passkey = "DCVJ";
		        }
		        else if (currentLevel == 23)
		        {
		             passkey = "DESM";
		        }
		        else if (currentLevel == 24)
		        {
		             passkey = "LOUT";
		        }
		        else if (currentLevel == 25)
		        {
		             passkey = "AWSU";
		        }
		        else if (currentLevel == 26)
		        {
		             passkey = "PLMB";
		        }
		        else if (currentLevel == 27)
		        {
		             passkey = "UTRS";
		        }
		        else if (currentLevel == 28)
		        {
		             passkey = "AQWO";
		        }
		        else if (currentLevel == 29)
		        {
		             passkey = "LODP";
		        }
		        else if (currentLevel == 30)
		        {
		             passkey = "NYPW";
		        }
		        else if (currentLevel == 31)
		        {
		             passkey = "CHRE";
		        }
		        else if (currentLevel == 32)
		        {
		             passkey = "QWTA";
		        }
		        else if (currentLevel == 33)
		        {
		             passkey = "XCGU";
		        }
		        else if (currentLevel == 34)
		        {
		             passkey = "UGHA";
		        }
		        else if (currentLevel == 35)
		        {
		             passkey = "QWSV";
		        }
		        else if (currentLevel == 36)
		        {
		             passkey = "TRGY";
		        }
		        else if (currentLevel == 37)
		        {
		             passkey = "AXEC";
		        }
		        else if (currentLevel == 38)
		        {
		             passkey = "LAKS";
		        }
		        else if (currentLevel == 39)
		        {
		             passkey = "LATO";
		        }
		        else if (currentLevel == 40)
		        {
		             passkey = "JDUN";
		        }
		        else if (currentLevel == 41)
		        {
		             passkey = "QIOE";
		        }
		        else if (currentLevel == 42)
		        {
		             passkey = "RFVI";
		        }
		        else if (currentLevel == 43)
		        {
		             passkey = "POBN";
		        }
		        else if (currentLevel == 44)
		        {
		             passkey = "TGBK";
		        }
		        else if (currentLevel == 45)
		        {
		             passkey = "APUS";
		        }
		        else if (currentLevel == 46)
		        {
		             passkey = "KUTR";
		        }
		        else if (currentLevel == 47)
		        {
		             passkey = "ZEOL";
		        }
		        else if (currentLevel == 48)
		        {
		             passkey = "SWTV";
		        }
		        else if (currentLevel == 49)
		        {
		             passkey = "SLFU";
		        }
		        else if (currentLevel == 50)
		        {
		             passkey = "DLAN";
		        }
		        else if (currentLevel == 51)
		        {
		             passkey = "UAND";
		        }
		        else if (currentLevel == 52)
		        {
		             passkey = "PDTA";
		        }
				
				// The secret level shows its own title in place of a number.
				if (currentLevel != 52)
				{
					SendMessage("SetGameText", levelText + " " + currentLevel + "\nPasskey: "+ passkey);
				}
				else
				{
				    SendMessage("SetGameText", "Secret Level\nPasskey: "+ passkey);
				}
			}
			
			// The first tick comes 4 s after the level text appears, and DeleteLevelText clears
			// that text after 3 s.
			InvokeRepeating("UpdateTime", 4.00f, 1f);
	    
	    	rePositionedWall = true;
	    
		    SendMessage("ShowInGameUI");
	        // Pausing is re-enabled and gotHit cleared here, after a fresh level load, or by the
	        // rating answer on level 10. Completing a level or being hit disables them until then.
	        PauseMenu.canPause = true;
		    gotHit = false;
		    // Clearing gotHitStart ends Update's reload check for the new level.
		    gotHitStart = false;
		    StartCoroutine(DeleteLevelText());
		}
	}

    public void ShowObjects(string objectsText)
    {
        SendMessage("SetObjects", objectsText);
    }

    public IEnumerator DeleteLevelText()
    {
        yield return new WaitForSeconds(3.00f);
        SendMessage("SetGameText", string.Empty);
    }

    private IEnumerator DeleteAchievementText()
    {
        yield return new WaitForSeconds(2.50f);
        SendMessage("SetGameText", string.Empty);
    }

    public void PauseSession()
    {
        Debug.Log("GM");
        // Levels 36 to 52 use the button set named UI-Buttons2, and lower levels use UI-Buttons.
        // PlayPauseButtonSound makes the same split when it brings the buttons back.
        if (currentLevel >= 36 && currentLevel <= 52)
        {
            GameObject UIB = GameObject.Find("UI-Buttons2");
            UIB.GetComponent < ButtonInGameControl > ().MoveOutsideScreen();
        }
        else
        {
            GameObject UIB = GameObject.Find("UI-Buttons");
            UIB.GetComponent < ButtonInGameControl > ().MoveOutsideScreen();
        }
        // The buttons move off screen before the HUD manager handles the pause.
        hudManager.HandlePauseButtonOnTouchUpInside();
    }
	
    public IEnumerator PlayMusicMenu()
    {
        yield return new WaitForSeconds(1.00f);
        // The one-second wait delays the menu music after the call.
        MusicManager.Instance.PlayMenuMusic();
    }

    public IEnumerator PlayMusicLevel()
    {
        yield return new WaitForSeconds(1.00f);
        // The level music likewise starts one second after FinishLoadingNextLevel asks for it.
        MusicManager.Instance.PlayLevelMusic();
    }

    public AudioClip bonusTimeSound;
    public AudioClip levelCompletedSound;
    public AudioClip buttonSound;

    public void PlayPauseButtonSound()
    {
        MusicManager.Instance.StartFX(buttonSound);
        if (currentLevel >= 36 && currentLevel <= 52)
        {
            GameObject UIB = GameObject.Find("UI-Buttons2");
            UIB.GetComponent < ButtonInGameControl > ().MoveInsideScreen();
        }
        else
        {
            GameObject UIB = GameObject.Find("UI-Buttons");
            UIB.GetComponent < ButtonInGameControl > ().MoveInsideScreen();
        }
    }

    private IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(3.50f);
        TimeBonus();
    }

	/*****************************/
	
    public GameObject black;  // The black texture we fade to
    /// <summary>
    /// Both fades take 0.25 s. GoToHighScore's 0.5-second wait and the timing of the fade callbacks
    /// assume the fade is done within that time.
    /// </summary>
    private float fadeSpeedIn = 0.25f;  // Fade speed in
    private float fadeSpeedOut = 0.25f;  // Fade speed out
    
    // Alpha values to fade in and out, shouldn't change these.
    float alphaIn = 1.0f;
    float alphaOut = 0.0f;
    
    private GameObject fadeCaller = null;
    
    public void FadeToBlack()
    {
    	// The overlay is switched on before its alpha is faded to 1. iTween then calls
    	// FadeToBlackFinished on this object.
    	black.active = true;
    	iTween.FadeTo(black,
    		iTween.Hash("alpha", alphaIn, "time", fadeSpeedIn, "easetype", "easeInQuad", "oncomplete", "FadeToBlackFinished", "oncompletetarget", gameObject));
    }
    
    public void FadeToBlackFinished()
    {
    	// A callback that sets a new callbackDelegate right away loses it to the clear on the next
    	// line. LoadNextLevel sets its own only after a 2-second wait, so it is not affected.
    	if (callbackDelegate != null) callbackDelegate();
        callbackDelegate = null;
    }

    public void FadeFromBlack()
    {
        // A hidden overlay is shown at full opacity first, so there is something to fade from. The
        // 0.5 grey is GUITexture's neutral tint.
        if (black.active == false)
        {
            black.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            black.active = true;
        }

        iTween.FadeTo(black,
          iTween.Hash("alpha", alphaOut, "time", fadeSpeedOut, "easetype", "easeInQuad", "oncomplete", "FadeFromBlackFinished", "oncompletetarget", gameObject));
    }

    public void FadeFromBlackFinished()
    {
    	if (callbackDelegate != null) callbackDelegate();
        callbackDelegate = null;
        // Turning the overlay off marks it as hidden, which OnLevelWasLoaded and the next
        // FadeFromBlack both check.
        black.active = false;
    }
    
    public void OnApplicationQuit()
    {
        Application.Quit();
        instance = null;
    }

    // Flags
    private int scoreLevel = 25000;
    /// <summary>
    /// The level the next LoadNextLevel will load, saved as CurrentLevel. It runs from 1 to 52,
    /// with 52 the secret level between 45 and 46.
    /// </summary>
    public int saveCurrentLevel = 1;
    /// <summary>
    /// The level in play. HUD text, the passkey, the button set and several special cases are
    /// chosen from it.
    /// </summary>
    public int currentLevel = 1;
    private string passkey = string.Empty;

    private string levelText = "Level";
    private string achievementText = "Achievement unlocked!";
    private string congratulationsText = "CONGRATULATIONS!\nYou have mastered all puzzles\nand found the Blue Magic Pearl.";

    public bool levelCompleted = false;
    private string completedText = "Level completed!";
    /// <summary>
    /// This text has to match scoreLevel, which is the amount actually paid.
    /// </summary>
    private string completedScore = "+25000";
    /// <summary>
    /// The points for each single achievement, and the unit multiplied by the count of conditions
    /// met at the end of the run.
    /// </summary>
    private int achievementScore = 35000;

    public int totalMagicCrystals = 0;
    public bool showTimeBonusText = false;
    /// <summary>
    /// addTimeBonus asks UpdateTime to start the bonus, and addingTimeBonus marks that the bonus
    /// count is running. Both reset on every level load.
    /// </summary>
    public bool addTimeBonus = false;
    public bool addingTimeBonus = false;
    /// <summary>
    /// Set when the clock reaches 0 during play; it makes the bonus path skip its decrement and its
    /// final 10 points.
    /// </summary>
    public bool timeRunOut = false;

    /// <summary>
    /// While true, the direction buttons accept only the direction being faced. It is cleared when
    /// a level finishes loading.
    /// </summary>
    public bool hasMagicCrystal = false;

    public int hasKeyDoor = 0;
    public int hasKeyChest = 0;
    public int hasMagicScroll = 0;

    /// <summary>
    /// A one-shot request read and cleared by the next normal UpdateTime tick, which adds 51
    /// seconds.
    /// </summary>
    public bool increaseTime = false;

    private string instructionText = "Princess can move only forward\nwhile controlling a Magic Crystal";
    private string instructionText2 = "Press wand-button to set\nMagic Trap for the Knight";

    /// <summary>
    /// Read by Update while a hit is starting and by UndoActivated; cleared on every level load.
    /// </summary>
    public bool movingLeft = false;
    public bool movingRight = false;
    public bool movingUp = false;
    public bool movingDown = false;

    public bool facingDown = true;

    public bool facingLeft = false;
    public bool facingRight = false;
    public bool facingUp = false;

    public bool turnedLeft = false;
    public bool turnedRight = false;
    public bool turnedUp = false;
    public bool turnedDown = false;

    /// <summary>
    /// Set to true on the menu reset and on every normal level start.
    /// </summary>
    public bool rePositionedWall = true;

    // Magic crystals that are on places on the floor where they will be placed
    public bool putMagicCrystalOnSpot = false;

    /// <summary>
    /// This class only clears these: the Active flags on the menu reset, and the Finished flags on
    /// the menu reset and on every level load.
    /// </summary>
    public bool magicCrystal1SpotActive = false;
    public bool magicCrystal2SpotActive = false;
    public bool magicCrystal3SpotActive = false;
    public bool magicCrystal4SpotActive = false;
    public bool magicCrystal5SpotActive = false;
    public bool magicCrystal6SpotActive = false;
    public bool magicCrystal7SpotActive = false;
    public bool magicCrystal8SpotActive = false;
    public bool magicCrystal9SpotActive = false;
    public bool magicCrystal10SpotActive = false;
    public bool magicCrystal11SpotActive = false;
    public bool magicCrystal12SpotActive = false;
    public bool magicCrystal13SpotActive = false;
    public bool magicCrystal14SpotActive = false;
    public bool magicCrystal15SpotActive = false;

    public bool magicCrystal1SpotFinished = false;
    public bool magicCrystal2SpotFinished = false;
    public bool magicCrystal3SpotFinished = false;
    public bool magicCrystal4SpotFinished = false;
    public bool magicCrystal5SpotFinished = false;
    public bool magicCrystal6SpotFinished = false;
    public bool magicCrystal7SpotFinished = false;
    public bool magicCrystal8SpotFinished = false;
    public bool magicCrystal9SpotFinished = false;
    public bool magicCrystal10SpotFinished = false;
    public bool magicCrystal11SpotFinished = false;
    public bool magicCrystal12SpotFinished = false;
    public bool magicCrystal13SpotFinished = false;
    public bool magicCrystal14SpotFinished = false;
    public bool magicCrystal15SpotFinished = false;

    // Crystal Position
    public float magicCrystal1PosX = 0;
    public float magicCrystal2PosX = 0;
    public float magicCrystal3PosX = 0;
    public float magicCrystal4PosX = 0;
    public float magicCrystal5PosX = 0;
    public float magicCrystal6PosX = 0;
    public float magicCrystal7PosX = 0;
    public float magicCrystal8PosX = 0;
    public float magicCrystal9PosX = 0;
    public float magicCrystal10PosX = 0;
    public float magicCrystal11PosX = 0;
    public float magicCrystal12PosX = 0;
    public float magicCrystal13PosX = 0;
    public float magicCrystal14PosX = 0;
    public float magicCrystal15PosX = 0;

    // Crystal Position
    public float magicCrystal1PosY = 0;
    public float magicCrystal2PosY = 0;
    public float magicCrystal3PosY = 0;
    public float magicCrystal4PosY = 0;
    public float magicCrystal5PosY = 0;
    public float magicCrystal6PosY = 0;
    public float magicCrystal7PosY = 0;
    public float magicCrystal8PosY = 0;
    public float magicCrystal9PosY = 0;
    public float magicCrystal10PosY = 0;
    public float magicCrystal11PosY = 0;
    public float magicCrystal12PosY = 0;
    public float magicCrystal13PosY = 0;
    public float magicCrystal14PosY = 0;
    public float magicCrystal15PosY = 0;

    public float MagicTrapPosX = 0;
    public float MagicTrapPosY = 0;
    /// <summary>
    /// Cleared on the menu reset; nothing else in this class reads or writes it.
    /// </summary>
    public bool cannotSetTrap = false;
    
    /*****************************/
    
    public float offsetPresentX = 0;
	public float offsetPresentY = 0;
	
    private int currentLevelText = 0;

    /// <summary>
    /// Blocks all button input. StartCompletedLevel sets it; FinishLoadingNextLevel or a rating
    /// answer clears it.
    /// </summary>
    public bool gotHit = false;
    /// <summary>
    /// While true, Update reloads the level on the first raised movement or turn flag; level start
    /// clears it.
    /// </summary>
    public bool gotHitStart = false;
    public bool elecFieldOff = false;

    /// <summary>
    /// Exposed read-only through GameEnded and reset to false on the return to the menu.
    /// </summary>
    private bool gameEnded = false;
	
	/*****************************/
	
    public float startingPointForUndoX = 0;
    public float startingPointForUndoY = 0;
    
    /// <summary>
    /// Static and loaded from PlayerPrefs in Awake, so it holds across scenes.
    /// </summary>
    public static DressColor currentActiveColor;
    /// <summary>
    /// Saved under ShowRate. Once true, the level 10 prompt is skipped and each load of level 10
    /// adds 5000.
    /// </summary>
    public bool ratedYet = false;
    /// <summary>
    /// Saved under ShowRate2; it also skips the level 10 prompt.
    /// </summary>
    public bool alreadyAskedForRating = false;
    public bool gamePlayed = false;

    /// <summary>
    /// Loaded in Awake. While false, the campaign stops at level 16 for the purchase screen.
    /// </summary>
    public static bool allLevelsUnlocked;

    public bool totalLivesKept = true;
    /// <summary>
    /// Follows the clock on every normal tick, not its lowest point; read only at the end of the
    /// run.
    /// </summary>
    public bool alwaysOnTime = true;
    public Vector3 playerCurrentPosition = Vector3.zero;

    /*****************************/
	
	public int achievementObjectsNumber = 0;
    /// <summary>
    /// Both counters grow in every mode and are rolled back to the checkpoint on reload.
    /// </summary>
    public int achievementScrollsNumber = 0;

    /// <summary>
    /// Each flag has a matching PlayerPrefs key, written as 1 when earned and as 0 by
    /// DeleteAchievements.
    /// </summary>
    public bool achievementGameOn = false;
    public bool achievementObjectsOn = false;
    public bool achievementLifeOn = false;
    public bool achievementTrapOn = false;
    public bool achievementTimeOn = false;
    public bool achievementScrollsOn = false;
    public bool achievementScepterOn = false;
    public bool achievementMirrorOn = false;
    public bool achievementVaseOn = false;
    /// <summary>
    /// Set only when the vase completes the three items; it opens level 52 after level 45.
    /// </summary>
    public bool allThreeItemAchFound = false;
	
	/// <summary>
	/// One-shot request honoured and cleared by HighScore.
	/// </summary>
	private bool playMenuMusic = false;
	
    /// <summary>
    /// Set only by Campaign; every achievement check requires it.
    /// </summary>
    public bool startedFromBeginning = false;
    /// <summary>
    /// These three fields are the level-start checkpoint of score and counters, restored by
    /// ReLoadLevel and ContinueGame and saved after each passed level.
    /// </summary>
    private int reSetScoreValue = 0;
    private int reSetAchievementObjectsValue = 0;
    private int reSetAchievementScrollValue = 0;
    private bool reLoadText = false;
    private int addAchievementScore = 0;
    /// <summary>
    /// Limits the trap award to once per run; PlayGame resets it.
    /// </summary>
    private bool alreadyShownInThisCampaign = false;

    public bool showNowCredits = false;
	
	/*****************************/
	
    public bool showButtonsNow = false; //IAP Text

    /// <summary>
    /// The signature of the step stored in callbackDelegate and run when a fade completes.
    /// </summary>
    public delegate void Callback();

    /// <summary>
    /// The numeric values matter only where a mode is stored or compared as a number; this class
    /// compares the names.
    /// </summary>
    public enum GameMode
    {
        Loading = 0,
        Playing = 1,
        Paused = 2
    }
}
