/*
 * Runs the game's screens and play sessions, with the static GameMode recording which screen or
 * phase is active. Each public method switches panels, music, time scale and GameMode together.
 * Awake copies the chosen store and the version into Util, so Start can load saved data, count the
 * launch and perhaps open the rate prompt. Update maps Escape to an exit ad, quit, pause or back
 * to selection, depending on GameMode. LateUpdate shows meters in level 0 and coins in numbered
 * levels. StartGame resets coins, the bird, the background and Hazard for a level, and
 * OnLevelCleared turns the collected coins into stars and a score.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    public int version;
    public AndroidMarkets Market;
    public bool IsActive = true;
    public enum AndroidMarkets {
        GooglePlay,
        Amazon,
        Samsung, 
        Nokia
    }
    public enum GameModes { Menu, Ready, Fly, Dead, Pause, Rate, ModeSelection, LevelSelection, LevelCleared };
    /// <summary>
    /// Static, so every instance shares it; Update, LateUpdate and every screen switch below read
    /// or set it.
    /// </summary>
    public static GameModes GameMode = GameModes.Menu;
    public GameObject PauseButton;
    public GameObject DistanceRef;
    GUIText GuiDistance;
    public GameObject PauseMenu;
    public Font ScoreFont;
    public GameObject BirdRef;
    public GameObject MainMenu;
    public GameObject GamePlay;
    public GameObject GameOver;
    
    AudioSource MainMenuMusic;

    /// <summary>
    /// Stays -1 until the highest unlocked level is cleared; it then holds the number of the level
    /// just unlocked.
    /// </summary>
    public int LevelUnlockEffect = -1;
    private bool IsExitAdsShown;
    private bool IsInit;
    private int RetryCount;
    public bool IsRated;
    public int CurrentLevel;
    private int CollectedCoins;

	/// <summary>
	/// Awake runs before Start, so the Util store flags and version are set before Util.LoadData.
	/// GooglePlay sets no flag, and at most one flag is set.
	/// </summary>
	void Awake() {
        MainMenuMusic = GetComponent<AudioSource>();        
		GuiDistance = DistanceRef.GetComponent<GUIText>();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (Market == AndroidMarkets.Amazon) {
            Util.IsForAmazon = true;
        }
        else if (Market == AndroidMarkets.Samsung) {
            Util.IsForSamsung = true;
        }
        else if (Market == AndroidMarkets.Nokia) {
            Util.IsForNokia = true;
        }
        Util.version = version;
    }

    void Start(){

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            Application.targetFrameRate = 60;
        }
        // Guards the one-time work below, so loading data and counting the launch happen once per
        // instance.
        if (IsInit == false) {
            IsInit = true;
            MainMenu.transform.parent = Camera.main.transform;
            Util.LoadData();
            Util.AppLaunchCount++;
            Util.SaveData();
            SocialConnect.getInstance().OnGameDataLoaded();
            // A saved RateUs of 1 means already rated. Otherwise the prompt needs more than 5
            // launches and more than 2 days since install. The count is raised before this check,
            // so the sixth launch on day 3 is the first that shows it.
            if (PlayerPrefs.GetInt("RateUs") == 1) {
                IsRated = true;
            }
            else {
                if (Util.AppLaunchCount > 5 && Util.GetDaysSinceInstall() > 2) {
                    ShowRateGame();
                }
            }
            // Music volume is treated as a percentage, so 80 becomes an AudioSource volume of 0.8.
            MainMenuMusic.volume = Util.MusicVolume / 100f;
            MainMenuMusic.Play();
        }
    }

    void Update() {
        // OpenSettings and ShowRateGame clear IsActive, so while their overlays are open Escape in
        // the menu neither quits nor shows an ad. The pause handling below is not gated by it.
        if (IsActive == true) {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
                if (GameMode == GameModes.Menu && Input.GetKeyDown(KeyCode.Escape)) {
                    // The first Escape in the menu shows an exit interstitial once, if one is
                    // loaded and allowed; any later Escape quits.
                    if (IsExitAdsShown == false && MyAdRotator.current.IsInterstitialsLoaded() == true && MyAdRotator.current.AllowExitAds == true) {
                        IsExitAdsShown = true;
                        MyAdRotator.current.ShowInterstitials(true);
                    }
                    else {
                        Application.Quit();
                    }
                }
            }
        }
        // This check must come before the Fly check below. In the other order, one Escape press
        // would pause from Fly and then leave the paused game in the same frame.
        if (Input.GetKeyDown(KeyCode.Escape) && GameMode == GameModes.Pause) {
            // Pausing froze time at 0, so it is restored before leaving for the selection screen.
            Time.timeScale = 1;
            SoundManager.current.PlayClickSound();
            PauseMenu.SetActive(false);
            // Level 0 goes back to mode selection, and numbered levels go back to level select;
            // the same split is used by the Ready branch and by PauseExitToMenu.
            if (CurrentLevel == 0) {
                ShowModeSelection();
            }
            else {
                ShowLevelSelect();
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (GameMode == GameModes.Fly || GameMode == GameModes.Ready) {
                if (GameMode == GameModes.Fly) {
                    PauseGame();
                }
                else {
                    SoundManager.current.PlayClickSound();
                    MainMenuMusic.Play();
                    if (CurrentLevel == 0) {
                        ShowModeSelection();
                    }
                    else {
                        ShowLevelSelect();
                    }
                }
            }
        }
    }

    void LateUpdate() {
        if (GameMode == GameModes.Fly) {
            if (CurrentLevel == 0) {
                GuiDistance.text = Bird.Meters + " M";
            }
            else {
                GuiDistance.text = CollectedCoins.ToString();
            }
        }
    }


    /// <summary>
    /// Starts from 3 stars and loses one for IsFeatherLess and one for collecting 92% or less of
    /// the level's coins. The score is 53 per coin, times 1.5 rounded down when not featherless.
    /// With 50 placed coins the limit is 46, so 47 coins keep the star and score 47×53 = 2491, then
    /// floor(3736.5) = 3736.
    /// </summary>
    public void OnLevelCleared(bool IsFeatherLess) {

        // Only clearing the highest unlocked level triggers the unlock effect; replaying an
        // earlier level does not.
        if (CurrentLevel == ScoreManager.current.GetLastUnlockedLevel()) {
            LevelUnlockEffect = (CurrentLevel + 1);
            if (CurrentLevel > 0) {
                FacebookConnection.current.OnLevelComplete(CurrentLevel);
            }
        }

        PauseButton.SetActive(false);
        GameObject Cleared = (GameObject) Instantiate(Resources.Load("LevelCleared"));
        GameMode = GameModes.LevelCleared;
        int Stars = 3;
        if (IsFeatherLess == true) {
            Stars--;
        }
        // TotalCoins counts only the coins Hazard actually placed from the pool, so the 92% is
        // taken of that number.
        if (CollectedCoins <= (Hazard.getInstance().GetTotalCoins() * 92f / 100f)) {
            Stars--;
        }
        if (Stars < 1) {
            Stars = 1;
        }
        int Score = CollectedCoins * 53;
        if (IsFeatherLess == false) {
            Score = Mathf.FloorToInt(Score * 1.5f);
        }
        Cleared.GetComponent<LevelCleared>().StartCounting(CurrentLevel, Stars, Score);

        ScoreManager.current.OnLevelCompleted(CurrentLevel, Stars, Score, true);
        FacebookConnection.current.SubmitStats(CurrentLevel, Score, Stars, true, Bird.Meters, CollectedCoins);
    }

    public void ShowGameOver() {
        PauseButton.SetActive(false);
        GameMode = GameModes.Dead;
        GameOver.SetActive(true);
        MyAdRotator.current.ShowInterstitials(false);
    }

    public void ShowModeSelection() {
        if (MainMenuMusic.isPlaying == false) {
            MainMenuMusic.Play();
        }
        PauseButton.SetActive(false);
        GamePlay.SetActive(false);
        MainMenu.SetActive(false);
        GameObject mode = (GameObject)Instantiate(Resources.Load("ModeSelection"));
        GameMode = GameModes.ModeSelection;
        // Clears pooled hazards and coins so none stay active behind the selection screen.
        PoolManager.getInstance().ResetPool();
    }

    public void ShowLevelSelect() {
        if (MainMenuMusic.isPlaying == false) {
            MainMenuMusic.Play();
        }
        GameMode = GameModes.LevelSelection;
        PauseButton.SetActive(false);
        GamePlay.SetActive(false);
        PoolManager.getInstance().ResetPool();
        GameObject LevelSelect = (GameObject)Instantiate(Resources.Load("SelectLevel"));
    }

    /// <summary>
    /// Clears the distance label so the previous run's value is not shown before LateUpdate
    /// refreshes it in Fly. The mode is left at Ready, and Hazard.Init rebuilds the level's
    /// obstacles from scratch.
    /// </summary>
    public void StartGame(int level, bool retry) {
        GuiDistance.text = string.Empty;
        CollectedCoins = 0;
        CurrentLevel = level;
        if (retry == true) {
            RetryCount++;
        }
        MainMenuMusic.Stop();
        MainMenu.SetActive(false);
        GamePlay.SetActive(true);
        BirdRef.SetActive(true);
        BirdRef.GetComponent<Bird>().Init();
        BackgroundLooper.current.Reset();
        GameMode = GameModes.Ready;
        Hazard.getInstance().Init(level);
        MyAdRotator.current.RequestInterstitials();
    }

    public void HighScores() {

        SocialConnect.getInstance().ShowLeaderboards();
    }

    public void ShowMainMenu() {
        PoolManager.getInstance().ResetPool();
        MainMenuMusic.volume = Util.MusicVolume / 100f;
        if (MainMenuMusic.isPlaying == false) {
            MainMenuMusic.Play();
        }
        GamePlay.SetActive(false);
        MainMenu.SetActive(true);
        GameMode = GameModes.Menu;
    }

    /// <summary>
    /// Time scale 0 stops time-scaled updates and physics until ResumeGame or an exit path sets it
    /// back to 1. The bird is deactivated meanwhile.
    /// </summary>
    public void PauseGame() {
        if (IsActive == true) {
            BirdRef.SetActive(false);
            SoundManager.current.PlayPauseSound();
            GameMode = GameModes.Pause;
            PauseMenu.SetActive(true);
            Time.timeScale = 0;
            PauseButton.SetActive(false);
        }
    }

    public void ResumeGame() {
        Time.timeScale = 1;
        BirdRef.SetActive(true);
        GameMode = GameModes.Fly;
        SoundManager.current.PlayClickSound();
        PauseButton.SetActive(true);
        PauseMenu.SetActive(false);
    }

    /// <summary>
    /// A retry can come from the pause menu with time at 0, so the scale is reset before the level
    /// restarts.
    /// </summary>
    public void PauseRetry() {
        GameOver.SetActive(false);
        PauseMenu.SetActive(false);
        Time.timeScale = 1;
        SoundManager.current.PlayClickSound();
        StartGame(CurrentLevel, true);
    }

    public void PauseExitToMenu() {
        Time.timeScale = 1;
        PauseMenu.SetActive(false);
        GameOver.SetActive(false);
        if (CurrentLevel == 0) {
            ShowModeSelection();
            SoundManager.current.PlayClickSound();
        }
        else {
            ShowLevelSelect();
        }
    }

    /// <summary>
    /// Clearing IsActive keeps a second Settings overlay from opening and blocks the menu Escape
    /// handling; nothing in this class sets it back.
    /// </summary>
    public void OpenSettings() {
        if (IsActive == true) {
            Instantiate(Resources.Load("Settings"));
            IsActive = false;
        }
    }

    /// <summary>
    /// The argument is added as-is, so one coin can count for more than 1.
    /// </summary>
    public void OnCoinCollect(int multiplayer) {
        CollectedCoins += multiplayer;
    }

    public int GetCollectedCoins() {
        return CollectedCoins;
    }

    /// <summary>
    /// Marks the game as rated as soon as the prompt is shown, whatever the player then chooses.
    /// </summary>
    public void ShowRateGame() {
        IsActive = false;
        Instantiate(Resources.Load("RateUs"));
        IsRated = true;
    }

    public void RateGame() {
        Application.OpenURL(Util.GetRateLink());
    }

    public void OnVolumeChange() {
        MainMenuMusic.volume = Util.MusicVolume / 100f;
    }

    public void PlaySound(AudioClip Sound) {
        AudioSource.PlayClipAtPoint(Sound, transform.position, Util.SoundVolume / 100f );
    }

    /// <summary>
    /// Searches the scene by tag on every call rather than caching the result, and expects an
    /// object tagged GameManager to exist.
    /// </summary>
    public static GameManager getInstance() {
        return GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }
}
