/*
 * Holds app-wide static settings: store-target flags that select the rating link, launch
 * statistics and sound and music volumes, with the volumes and launch data saved through
 * PlayerPrefs. Font sizes come from a resolution tier that is worked out from screen height on the
 * first getFontSize call. Also gives the iOS major version, an MD5 hex digest and the days since
 * the first recorded launch, which needs LoadData to have run.
 */
using System;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public class Util 
{	
	public static bool IsForAmazon = false;
	public static bool IsForSamsung = false;
	public static bool IsForNokia = false;
	
	public static int AppLaunchCount = 0;
	public static DateTime AppFirstLaunch;
	
	public static int version = 1142;

	public static float SoundVolume = 100;
	public static float MusicVolume = 100;
	
	public enum ResolutionCategoryModes
	{
		Tiny 		= 0,
		Small 		= 1,
		Medium 		= 2,
		Large 		= 3,
		ExtraLarge 	= 4
	}

	public static ResolutionCategoryModes ResolutionMode = ResolutionCategoryModes.Small;
	private static bool resolutionSet = false;

	public static void LoadData()
	{
		SoundVolume = PlayerPrefs.GetFloat("Sound-Volume",100);
		MusicVolume = PlayerPrefs.GetFloat("Music-Volume",100);
		AppLaunchCount = PlayerPrefs.GetInt("App-Launch",0);
		// When the key is missing, the current time becomes the first launch, but it is kept only
		// once SaveData runs. A stored value that is not numeric makes long.Parse throw.
		AppFirstLaunch = new DateTime(long.Parse(PlayerPrefs.GetString("App-First-Launch", DateTime.Now.Ticks.ToString())));
	}
	
	public static void SaveData()
	{	
		PlayerPrefs.SetFloat("Sound-Volume",SoundVolume);
		PlayerPrefs.SetFloat("Music-Volume",MusicVolume);
		PlayerPrefs.SetInt("App-Launch",AppLaunchCount);
		PlayerPrefs.SetString("App-First-Launch",AppFirstLaunch.Ticks.ToString());
		
		// Writes the preferences to disk right away instead of waiting for the app to quit.
		PlayerPrefs.Save();
	}
	
	public enum FontSizeMode
	{
		Tiny,Small,Medium,Big,Bigger
	}
	
	public static int getFontSize(FontSizeMode size)
	{
		// The tier is computed once, on the first call; later screen-size changes are not picked
		// up.
		if (!resolutionSet)
		{
			resolutionSet = true;
			setResolutionMode();
		}
		
		// Each array is indexed by ResolutionMode (0 to 4). For example, a 900-pixel-tall screen
		// is Medium (2), so a Medium request returns 20.
		int[] tinyFont 	 	  = {6,10,12,20,28};
		int[] smallFont 	  = {8,11,16,22,30};
		int[] mediumFont 	  = {10,14,20,28,44};
		int[] bigFont 		  = {12,16,20,30,48};
		int[] biggerFont 	  = {14,18,24,40,54};
		
		if (size == FontSizeMode.Tiny) 	   return tinyFont[(int) ResolutionMode];
		if (size == FontSizeMode.Small)    return smallFont[(int) ResolutionMode];
		if (size == FontSizeMode.Medium)   return mediumFont[(int) ResolutionMode];
		if (size == FontSizeMode.Big)      return bigFont[(int) ResolutionMode];
		else					    	   return biggerFont[(int) ResolutionMode];
	}
	
	public static void setResolutionMode() 
	{
		// Only height is checked, with upper bounds of 480, 800, 960 and 1280 pixels, each
		// exclusive.
		if (Screen.height < 480 ) 
		{
			ResolutionMode = ResolutionCategoryModes.Tiny;
		}
		else if(Screen.height < 800 )
		{
			ResolutionMode = ResolutionCategoryModes.Small;
		}
		else if(Screen.height < 960 )
		{
			ResolutionMode = ResolutionCategoryModes.Medium;
		}
		else if(Screen.height < 1280 )
		{
			ResolutionMode = ResolutionCategoryModes.Large;
		}
		else
		{
			ResolutionMode = ResolutionCategoryModes.ExtraLarge;
		}
	}
	
	public static float GetOSVersion()
	{	
		// Stays -1 on non-iOS platforms. On iOS a failed TryParse sets it to 0.
		float majorVersion = -1;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			string version = SystemInfo.operatingSystem.Replace("iPhone OS ",string.Empty);
			float.TryParse(version.Split('.')[0], out majorVersion);
		}
			
		return majorVersion;
	}	
	
	public static String GetRateLink ()
	{
		String link = string.Empty;
		
		if(IsForAmazon)
			link = "amzn://apps/android?p=com.elreno.swoopybird";
		else if(IsForSamsung)
			link = "samsungapps://ProductDetail/com.elreno.swoopybird";
		else if(IsForNokia)
			link = "http://store.ovi.com/content/509194";
		else
			link = "market://details?id=com.elreno.swoopybird";
		
		return link;
	}
	
	public static string MD5(string strToEncrypt)
	{
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] encyBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < encyBytes.Length; i++)
        {
			// Each byte becomes two lowercase hex digits, so the 16-byte hash gives 32 characters
			// and the final PadLeft adds nothing.
			hashString += Convert.ToString(encyBytes[i], 16).PadLeft(2, '0');
        }
		
		return hashString.PadLeft(32, '0');
	}
	
	public static int GetDaysSinceInstall()
	{
		// Whole days, truncated; it relies on LoadData having set AppFirstLaunch.
		return (DateTime.Now-AppFirstLaunch).Days;
	}
}
