/*
 * Draws a settings dialog with IMGUI. It has minus and plus hotspots for sound and music volume, a
 * bar image that shows each level, and a mute icon when a level is 0. Each press moves
 * Util.SoundVolume or Util.MusicVolume by 20, clamps it to 0 to 100, plays a click and passes the
 * change to GameManager. Closing the dialog, through its button or Escape on Android or WP8, saves
 * the data with Util.SaveData, sets GameManager's IsActive to true and destroys the dialog.
 */
using UnityEngine;

public class Settings : MonoBehaviour {

	public Texture Background;
	public Texture GrayBackground;
	/// <summary>
	/// Each entry is indexed by volume / 20. Volumes are clamped to 0 to 100, so the array needs at
	/// least six entries.
	/// </summary>
	public Texture[] VolumeBars;
	public Texture MuteIcon;

	void Update () {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				CloseSettings();
			}
		}
	}
	
	void OnGUI()
	{
		GUI.depth = 0;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), GrayBackground);
		float width = Screen.width * 0.7f;
		float height = width * Background.height / Background.width;
		// The dialog is capped at half the screen height. The width is then rescaled to keep the
		// texture's aspect ratio.
		if(height > Screen.height * 0.5f)
		{
			height = Screen.height * 0.5f;
			width = height * Background.width /Background.height;
		}
		Rect BgPos = new Rect((Screen.width - width) / 2, ( Screen.height - height) / 2, width, height);
		GUI.DrawTexture(BgPos, Background, ScaleMode.ScaleToFit);
		GUIStyle btnstyle = new GUIStyle();
		// This is the close hotspot in the lower part of the dialog.
		if(GUI.Button(new Rect(BgPos.x + BgPos.width * 0.3f, BgPos.y + BgPos.height * 0.65f, BgPos.width * 0.43f, BgPos.height * 0.24f), string.Empty, btnstyle))
		{
			CloseSettings();
		}
		
		if(GUI.Button(new Rect(BgPos.x + BgPos.width * 0.32f, BgPos.y + BgPos.height * (.21f), BgPos.width * 0.14f, BgPos.width * 0.14f), string.Empty, btnstyle))
		{
			// Example: pressing minus at 30 gives 10. Pressing again gives -10, which is clamped
			// to 0.
			Util.SoundVolume -= 20;
			if(Util.SoundVolume < 0)
			{
				Util.SoundVolume = 0;
			}
			// The click plays after the new level is set.
			SoundManager.current.PlayClickSound();
			OnVolumeChange();
		}

		if(GUI.Button(new Rect(BgPos.x + BgPos.width * 0.79f, BgPos.y + BgPos.height * (.21f), BgPos.width * 0.14f, BgPos.width * 0.14f), string.Empty, btnstyle))
		{
			Util.SoundVolume += 20;
			if(Util.SoundVolume > 100)
			{
				Util.SoundVolume = 100;
			}
			SoundManager.current.PlayClickSound();
			OnVolumeChange();
		}

		// Example: a volume of 60 picks VolumeBars[3], and 100 picks VolumeBars[5].
		GUI.DrawTexture(new Rect(BgPos.x + BgPos.width * 0.46f, BgPos.y + BgPos.height * (.21f), BgPos.width * (0.32f), BgPos.width * 0.14f), VolumeBars[Mathf.FloorToInt(Util.SoundVolume/20)]);

		if(GUI.Button(new Rect(BgPos.x + BgPos.width * 0.32f, BgPos.y + BgPos.height * (.4f), BgPos.width * 0.14f, BgPos.width * 0.14f), string.Empty, btnstyle))
		{
			Util.MusicVolume -= 20;
			if(Util.MusicVolume < 0)
			{
				Util.MusicVolume = 0;
			}
			SoundManager.current.PlayClickSound();
			OnVolumeChange();
		}
		
		if(GUI.Button(new Rect(BgPos.x + BgPos.width * 0.79f, BgPos.y + BgPos.height * (.4f), BgPos.width * 0.14f, BgPos.width * 0.14f), string.Empty, btnstyle))
		{
			Util.MusicVolume += 20;
			if(Util.MusicVolume > 100)
			{
				Util.MusicVolume = 100;
			}
			SoundManager.current.PlayClickSound();
			OnVolumeChange();
		}
		
		GUI.DrawTexture(new Rect(BgPos.x + BgPos.width * 0.46f, BgPos.y + BgPos.height * (.4f), BgPos.width * (0.32f), BgPos.width * 0.14f), VolumeBars[Mathf.FloorToInt(Util.MusicVolume/20)]);
		// The mute icon sits to the left of the row whose level is 0.
		if(Util.SoundVolume == 0)
		{
			GUI.DrawTexture(new Rect(BgPos.x + BgPos.width * 0.12f, BgPos.y + BgPos.height * (.21f), BgPos.width * 0.14f, BgPos.width * 0.14f), MuteIcon, ScaleMode.ScaleToFit);
		}
		if(Util.MusicVolume == 0)
		{
			GUI.DrawTexture(new Rect(BgPos.x + BgPos.width * 0.12f, BgPos.y + BgPos.height * (.4f), BgPos.width * 0.14f, BgPos.width * 0.14f), MuteIcon, ScaleMode.ScaleToFit);
		}
	}

	void OnVolumeChange()
	{
		GameManager.getInstance().OnVolumeChange();
	}

	void CloseSettings()
	{
		// Data is saved before the dialog is destroyed, so the chosen volumes persist.
		Util.SaveData();
		SoundManager.current.PlayClickSound();
		GameManager.getInstance().IsActive = true;
		Destroy(gameObject);
	}

}
