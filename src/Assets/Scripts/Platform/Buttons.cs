/*
 * Handles taps on collider-based buttons. Each button carries an Action string. On mouse-down a
 * coroutine plays a click sound, pulses the button's scale, and then routes the Action according
 * to GameManager.GameMode. Menu-mode actions go through OnClicked, while pause, game-over,
 * mode-selection and level-selection actions are handled inline. The Pause action is checked last,
 * whatever the mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WP8Plugin;

public class Button : MonoBehaviour
{
	/// <summary>
	/// Matched exactly and case-sensitively against the strings in the switches below. An unmatched
	/// value only gets the click sound and the pulse.
	/// </summary>
	public string Action = string.Empty;
	
	IEnumerator OnMouseDown()
	{		
		// The page arrows, Pause and game-over buttons are left out here, so this script plays no
		// click for them. Nothing plays while GameManager is inactive.
		if(Action != "PrevPage" && Action != "NextPage" && Action != "Pause" && GameManager.getInstance().IsActive && Action != "GameOverRetry" && Action != "GameOverBack")
		{	
			SoundManager.current.PlayClickSound();
		}
		if(Action != "Pause" && GameManager.getInstance().IsActive)
		{			
			// The button grows by 0.01 per frame for 7 frames and then shrinks back the same 0.07,
			// so the scale ends where it began. The dispatch below runs only after these 14 frames
			// and uses the game mode as it stands then.
			for(int i=0; i<7; i++)
			{
				transform.localScale = new Vector3(transform.localScale.x + 0.01f, transform.localScale.y + 0.01f, transform.localScale.z);
				yield return null;
			}
			for(int i=0; i<7; i++)
			{
				transform.localScale = new Vector3(transform.localScale.x - 0.01f, transform.localScale.y - 0.01f, transform.localScale.z);
				yield return null;
			}
		}
		if(GameManager.GameMode == GameManager.GameModes.Menu && GameManager.getInstance().IsActive)
		{
			OnClicked();
		}
		if(GameManager.GameMode == GameManager.GameModes.Pause)
		{
			switch(Action)
			{
				case "Resume": GameManager.getInstance().ResumeGame(); break;
				case "PauseReload": GameManager.getInstance().PauseRetry(); break;
				case "PauseBackMenu": GameManager.getInstance().PauseExitToMenu(); break;
			}
		}
		// The Dead and Pause branches skip the IsActive check that the other branches make.
		if(GameManager.GameMode == GameManager.GameModes.Dead)
		{
			switch(Action)
			{
				case "GameOverRetry": GameManager.getInstance().PauseRetry(); break;
				case "GameOverBack": GameManager.getInstance().PauseExitToMenu(); break;
			}
		}
		if(GameManager.GameMode == GameManager.GameModes.ModeSelection && GameManager.getInstance().IsActive)
		{
			switch(Action)
			{
				// Destroying the parent removes the panel this button sits in once the next screen
				// has been requested.
				case "ClassicMode": GameManager.getInstance().ShowLevelSelect(); Destroy(transform.parent.gameObject); break;
				case "SurvivalMode": GameManager.getInstance().StartGame(0, false); Destroy(transform.parent.gameObject); break;
				case "ExitSelectMode": GameManager.getInstance().ShowMainMenu(); Destroy(transform.parent.gameObject); break;
			}
		}

		if(GameManager.GameMode == GameManager.GameModes.LevelSelection && GameManager.getInstance().IsActive)
		{
			switch(Action)
			{
				// The grid is looked up by tag on each press, so a SelectLevel-tagged object with
				// a LevelSelection component must exist.
				case "PrevPage": GameObject.FindGameObjectWithTag("SelectLevel").GetComponent<LevelSelection>().PrevPage(); break;
				case "NextPage": GameObject.FindGameObjectWithTag("SelectLevel").GetComponent<LevelSelection>().NextPage(); break;
				case "ExitSelectLevel": GameManager.getInstance().ShowModeSelection(); Destroy(transform.parent.gameObject); break;

			}
		}

		// Runs in any mode, with no IsActive check and no pulse.
		if(Action == "Pause")
		{
			GameManager.getInstance().PauseGame();
		}
	}

	private void OnClicked()
	{
		switch(Action)
		{
			case "Play": GameManager.getInstance().ShowModeSelection(); break;
			case "Connect": FacebookConnection.current.Login(); break;
			case "Invite": FacebookConnection.current.InviteFriends(); break;
			case "HighScores": SocialConnect.getInstance().ShowLeaderboards(); break;
			case "Share": Class1.ShareLink("Swoopy Bird", "http://windowsphone.com/s?appId=00000000-0000-0000-0000-000000000000", "Hey, I just found this cool app, come and play Swoopy Bird with me!"); break;
			case "Rate": GameManager.getInstance().RateGame(); break;
			case "Facebook": Application.OpenURL("http://www.facebook.com/000000000000000"); break;
			case "GooglePlus": Application.OpenURL("https://plus.google.com/000000000000000000000"); break;
			case "Twitter": Application.OpenURL("https://twitter.com/examplegame"); break;
			case "Settings": GameManager.getInstance().OpenSettings(); break;
			case "Achievements": SocialConnect.getInstance().ShowAchievements(); break;
		}
	}
}
