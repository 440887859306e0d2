/*
 * Wraps the social API. Each action runs only when the local user is authenticated and does
 * nothing otherwise. The success flag in callbacks is ignored.
 */
using GamesService;
using System.Text;
using UnityEngine;

public class SocialConnect : MonoBehaviour {
	private static SocialConnect instance = null;

	public string SurvivalLeaderboardId = "survival";
	public string ClassicLeaderboardId = "classic";

	void Awake(){
		instance = this;
	}

	public void OnGameDataLoaded(){
		Social.localUser.Authenticate(delegate(bool success){
		});
	}

	public void ShowLeaderboards(){
		if (Social.localUser.authenticated){
			Social.ShowLeaderboardUI();
		}
	}

	public void ShowAchievements(){
		if (Social.localUser.authenticated){
			Social.ShowAchievementsUI();
		}
	}

	public void SubmitSurvivalModeScore(int meters){
		if (Social.localUser.authenticated){
			Social.ReportScore(meters, SurvivalLeaderboardId, delegate(bool success){
			});
		}
	}

	public void SubmitClassicModeScore(int score){
		if (Social.localUser.authenticated){
			Social.ReportScore(score, ClassicLeaderboardId, delegate(bool success){
			});
		}
	}

	public void SaveToCloud(){
		if (Social.localUser.authenticated){
			StringBuilder data = new StringBuilder();
			// Builds "level:best:stars;" for each level from 0 through GetTotalLevels inclusive,
			// for example "0:12:3;1:0:0;", and sends it as UTF-8 bytes.
			for (int i=0; i<=ScoreManager.current.GetTotalLevels(); i++){
				data.Append(i + ":" + ScoreManager.current.GetBestScore(i) + ":" + ScoreManager.current.GetLevelStars(i) + ";");
			}
			CloudSave.UpdateState(0, Encoding.UTF8.GetBytes(data.ToString()));
		}
	}

	public static SocialConnect getInstance(){
		return instance;
	}
}
