/*
 * Gives each install a persistent random id. The id is read from player prefs, and only when none
 * is stored is a new one generated with the argument 32 and saved straight away, so later runs
 * reuse it. The instance is also exposed as "current".
 */
using UnityEngine;

public class AdRotatorConfig : MonoBehaviour {
	public static AdRotatorConfig current = null;

	public string randomId;

	void Awake(){
		current = this;

		randomId = PlayerPrefs.GetString("Random-Id", "");
		if (randomId == ""){
			randomId = FacebookConnection.GenerateUniqueId(32);
			PlayerPrefs.SetString("Random-Id", randomId);
			PlayerPrefs.Save();
		}
	}
}
