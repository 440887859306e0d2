/*
 * Draws the level-cleared dialog with immediate-mode GUI over a gray full-screen overlay.
 * StartCounting launches CountScore, which counts the score up and keeps the best at least as
 * high. It then zooms in one to three stars and shows either the rate prompt or an interstitial
 * before enabling the buttons. OnGUI redraws every frame from the fields CountScore updates.
 * CountScore in turn places the stars from the WindowRect that OnGUI last computed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelCleared : MonoBehaviour 
{
	public Texture LevelClearedTexture;
	public Texture GrayOverlay;
	public Font ScoreFont;

	/// <summary>
	/// Recomputed on every OnGUI call. The star rectangles are built from it, so they follow the
	/// most recent layout.
	/// </summary>
	private Rect WindowRect = new Rect(0, 0, 0, 0);   	
	private Rect Star1Rect = new Rect(0, 0, 0, 0);   	
	private Rect Star2Rect = new Rect(0, 0, 0, 0);   	
	private Rect Star3Rect = new Rect(0, 0, 0, 0);  

	public Texture[] Stars;
	private AudioSource scoreSound;

	private int levelStars = 0;
	private int levelScore = 0;
	private int levelBestScore = 0;

	private bool ShowStar1 = false;
	private bool ShowStar2 = false;
	private bool ShowStar3 = false;

	/// <summary>
	/// Stays false until CountScore finishes, so the share button, the back button and Escape do
	/// nothing during the animation.
	/// </summary>
	private bool AllowClick = false;

	private void Awake()
	{
		scoreSound = GetComponent<AudioSource>();
	}

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && AllowClick)
		{
			GameManager.getInstance().ShowLevelSelect();
			SoundManager.current.PlayClickSound();
			Destroy(this.gameObject);
		}
	}

	private void OnEnable()
	{
		ShowStar1 = false;
		ShowStar2 = false;
		ShowStar3 = false;

		levelScore = 0;
		levelBestScore = 0;

		AllowClick = false;
	}

	public void StartCounting(int level, int levelStars, int levelScore)
	{
		SoundManager.current.PlayLevelClearedSound();
		// The stored best for the level is read before counting starts, so it is the best value
		// the dialog starts from.
		StartCoroutine(CountScore(level, levelStars, levelScore, ScoreManager.current.GetBestScore(level)));
	}

	private void OnGUI()
	{
		GUI.depth = 2;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), GrayOverlay, ScaleMode.StretchToFill, true);

		// Fits the dialog to 80% of the screen width at the texture's aspect ratio, capped at half
		// the screen height. For example, an 800x480 screen with a 400x300 texture gives width 640
		// and height 480; the height is capped to 240 and the width becomes 320.
		float screenWidth = Screen.width * 0.8f;
		float screenHeight = LevelClearedTexture.height * screenWidth / LevelClearedTexture.width;

		if(screenHeight > (Screen.height * 0.5f))
		{
			screenHeight = (Screen.height * 0.5f);
			screenWidth = LevelClearedTexture.width * screenHeight / LevelClearedTexture.height;
		}

		WindowRect = new Rect((Screen.width - screenWidth) / 2, (Screen.height - screenHeight) / 2, screenWidth, screenHeight);
		GUI.DrawTexture(WindowRect, LevelClearedTexture, ScaleMode.ScaleToFit, true);

		GUIStyle emptyStyle = new GUIStyle();

		// These are invisible buttons at fixed fractions of the window, and a press acts only once
		// AllowClick is set.
		if(GUI.Button(new Rect(WindowRect.x + WindowRect.width * 0.33f, WindowRect.y + WindowRect.height * 0.67f, WindowRect.width * 0.4f, WindowRect.height * 0.13f), string.Empty, emptyStyle) && AllowClick)
		{
			FacebookConnection.current.Share(GameManager.getInstance().CurrentLevel, levelStars, levelScore);

			SoundManager.current.PlayClickSound();
		}

		if(GUI.Button(new Rect(WindowRect.x + WindowRect.width * 0.33f, WindowRect.y + WindowRect.height * 0.82f, WindowRect.width * 0.4f, WindowRect.height * 0.13f), string.Empty, emptyStyle) && AllowClick)
		{
			GameManager.getInstance().ShowLevelSelect();
			SoundManager.current.PlayClickSound();
			Destroy(this.gameObject);
		}

		GUIStyle scoreFont = new GUIStyle();
		scoreFont.font = ScoreFont;
		scoreFont.fontSize = Util.getFontSize(Util.FontSizeMode.Big);
		scoreFont.fontStyle = FontStyle.Normal;
		scoreFont.normal.textColor = Color.black;
		scoreFont.alignment = TextAnchor.MiddleLeft;

		GUI.Label(new Rect(WindowRect.x + WindowRect.width * 0.48f, WindowRect.y + WindowRect.height * 0.44f, WindowRect.width * 0.45f, WindowRect.height * 0.13f), levelScore.ToString(), scoreFont);
		GUI.Label(new Rect(WindowRect.x + WindowRect.width * 0.48f, WindowRect.y + WindowRect.height * 0.535f, WindowRect.width * 0.45f, WindowRect.height * 0.13f), levelBestScore.ToString(), scoreFont);


		if(ShowStar1)
		{
			GUI.DrawTexture(Star1Rect, Stars[0], ScaleMode.ScaleToFit, true);
		}

		if(ShowStar2)
		{
			GUI.DrawTexture(Star2Rect, Stars[1], ScaleMode.ScaleToFit, true);
		}

		if(ShowStar3)
		{
			GUI.DrawTexture(Star3Rect, Stars[2], ScaleMode.ScaleToFit, true);
		}
	}
	
	private IEnumerator CountScore(int level, int _levelStars, int _levelScore, int _levelBestScore)
	{
		levelStars = _levelStars;
		levelBestScore = _levelBestScore;
		levelScore = 0;

		scoreSound.Play();
		
		while(levelScore < _levelScore)
		{
			levelScore ++;
			// Each frame adds 1 plus one eightieth of the target, clamped to the target. A target
			// of 400 steps by 6 over 67 frames, and any target under 80 steps by 1. A target of 0
			// or less skips the loop.
			levelScore += Mathf.FloorToInt(_levelScore / 80.0f);
			if(levelScore > _levelScore)
			{
				levelScore = _levelScore;
			}

			if(levelBestScore < levelScore)
			{
				levelBestScore = levelScore;
			}
			yield return null;
		}
		// Sets the final values even when the loop was skipped.
		levelScore = _levelScore;
		if(levelBestScore < levelScore)
		{
			levelBestScore = levelScore;
		}

		scoreSound.Stop();

		SoundManager.current.PlayStarSound();

		// The first star is shown every time, even when levelStars is 0.
		ShowStar1 = true;

		// Shrinks the star from Screen.width/2 larger than its final size down to that size over
		// 21 frames. Subtracting iDelta/2 keeps it centered horizontally, while the extra height
		// hangs below.
		for(int i=20; i>=0; i--)
		{
			float iDelta = i * Screen.width / 40.0f;
			Star1Rect = new Rect(WindowRect.x + WindowRect.width * 0.21f - iDelta / 2, WindowRect.y + WindowRect.height * 0.28f, WindowRect.width * 0.155f + iDelta, WindowRect.height * 0.14f + iDelta);
			yield return null;
		}

		if(levelStars >= 2)
		{
			SoundManager.current.PlayStarSound();

			ShowStar2 = true;
			
			for(int i=20; i>=0; i--)
			{
				float iDelta = i * Screen.width / 40.0f;
				Star2Rect = new Rect(WindowRect.x + WindowRect.width * 0.39f - iDelta / 2, WindowRect.y + WindowRect.height * 0.23f, WindowRect.width * 0.195f + iDelta, WindowRect.height * 0.165f + iDelta);
				yield return null;
			}
		}

		if(levelStars >= 3)
		{
			SoundManager.current.PlayStarSound();

			ShowStar3 = true;
			
			for(int i=20; i>=0; i--)
			{
				float iDelta = i * Screen.width / 40.0f;
				Star3Rect = new Rect(WindowRect.x + WindowRect.width * 0.62f - iDelta / 2, WindowRect.y + WindowRect.height * 0.28f, WindowRect.width * 0.155f + iDelta, WindowRect.height * 0.14f + iDelta);
				yield return null;
			}
		}

		bool ShouldShowRate = false;
		// Uses GameManager.CurrentLevel, not the level argument. The rating prompt appears on
		// levels 5, 10, 15 and so on while the game is unrated, and the coroutine waits until
		// RateUs.IsActive turns false.
		if(GameManager.getInstance().CurrentLevel % 5 == 0 && GameManager.getInstance().CurrentLevel > 1 && !GameManager.getInstance().IsRated)
		{
			ShouldShowRate = true;
		}
		if(ShouldShowRate)
		{
			GameManager.getInstance().ShowRateGame();
			while(RateUs.IsActive)
			{
				yield return null;
			}
		}
		else
		{
			MyAdRotator.current.ShowInterstitials(false);
			yield return new WaitForSeconds(0.5f);
		}

		AllowClick = true;
		yield return null;
	}
}
