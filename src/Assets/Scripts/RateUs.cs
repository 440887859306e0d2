/*
 * Draws a rate-this-game prompt as a full-screen gray overlay with an image centred on top. The
 * image is 70% of the screen width, or smaller if that would make it taller than 70% of the screen
 * height. Two invisible buttons sit over parts of the image: one closes the prompt, and the other
 * records the choice and calls GameManager.RateGame. Both buttons set GameManager's IsActive back
 * to true and destroy the prompt.
 */
using UnityEngine;

public class RateUs : MonoBehaviour {

	public Texture GrayBackground;
	public Texture RateUsTexture;

	/// <summary>
	/// This flag is true while the component is enabled.
	/// </summary>
	public static bool IsActive = false;

	void OnEnable()
	{
		IsActive = true;
	}

	void OnDisable()
	{
		IsActive = false;
	}

	void OnGUI()
	{
		GUI.depth = 0;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), GrayBackground);
		float width = Screen.width * 0.7f;
		// The height keeps the texture's aspect ratio.
		float height = width * RateUsTexture.height / RateUsTexture.width;
		if(height > Screen.height * 0.7f)
		{
			height = Screen.height * 0.7f;
			width = height * RateUsTexture.width /RateUsTexture.height;
		}
		Rect BgPos = new Rect((Screen.width - width) / 2, ( Screen.height - height) / 2, width, height);
		GUI.DrawTexture(BgPos, RateUsTexture);
		// A default GUIStyle draws nothing, so the buttons are invisible hotspots over the image.
		GUIStyle btnstyle = new GUIStyle();
		// A square in the top-right of the image closes the prompt without saving anything.
		if(GUI.Button(new Rect(BgPos.x + BgPos.width * 0.84f, BgPos.y + BgPos.height * 0.04f, BgPos.width * 0.11f, BgPos.width * 0.11f), string.Empty, btnstyle))
		{
			SoundManager.current.PlayClickSound();
			GameManager.getInstance().IsActive = true;
			Destroy(gameObject);
		}
		if(GUI.Button(new Rect(BgPos.x + BgPos.width * 0.46f, BgPos.y + BgPos.height * 0.75f, BgPos.width * 0.39f, BgPos.width * 0.11f), string.Empty, btnstyle))
		{
			SoundManager.current.PlayClickSound();
			// The RateUs preference is saved as 1 before RateGame is called.
			PlayerPrefs.SetInt("RateUs", 1);
			PlayerPrefs.Save();
			GameManager.getInstance().RateGame();
			GameManager.getInstance().IsActive = true;
			Destroy(gameObject);
		}
	}
}
