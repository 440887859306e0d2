/*
 * Keeps each level's best score and star count in memory, loaded from and saved to PlayerPrefs
 * under Score_ and Star_ keys for levels 0 to 22. OnLevelCompleted merges a result, saves, and can
 * forward totals to SocialConnect, submitting level 0 as the survival score and other levels as
 * the summed classic total.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreManager : MonoBehaviour {
	public static ScoreManager current;
	private List<LevelScore> LevelScores = new List<LevelScore>();

	void Awake(){
		current = this;
		
		// The inclusive bound gives 23 entries, levels 0 to 22, added in level order so the index
		// equals the level; stored scores are clamped to 0–10000000 and stars to 0–4.
		for (int i=0; i<=GetTotalLevels(); i++){
			LevelScore item = new LevelScore();
			item.Level = i;
			item.Score = Mathf.Clamp(PlayerPrefs.GetInt("Score_"+i, 0), 0, 10000000);
			item.Stars = Mathf.Clamp(PlayerPrefs.GetInt("Star_"+i, 0), 0, 4);
			
			LevelScores.Add(item);
		}
	}
	
	public void OnLevelCompleted(int level, int stars, int score, bool SaveToCloud){
		
		bool found = false;

		for (int i=0; i<LevelScores.Count; i++){
			if (LevelScores[i].Level == level){
				LevelScore newInfo = LevelScores[i];
				
				if (newInfo.Stars < stars){
					newInfo.Stars = stars;
				}
				
				if (newInfo.Score < score){
					newInfo.Score = score;
				}

				if (newInfo.Score < score){
					newInfo.Score = score;
				}

				
				LevelScores[i] = newInfo;
				
				found = true;
			}
		}
		
		// A level outside 0 to 22 is appended here, but SaveData never writes it, so it is not
		// kept across restarts.
		if (!found){
			LevelScore item = new LevelScore();
			item.Level = level;
			item.Stars = stars;
			item.Score = score;
			
			LevelScores.Add(item);
		}
		
		SaveData();
		
		if (SaveToCloud){
			if (level == 0){
				SocialConnect.getInstance().SubmitSurvivalModeScore(GetBestScore(0));
			} else {
				SocialConnect.getInstance().SubmitClassicModeScore(GetClassicModeTotalScore());
			}
			
			SocialConnect.getInstance().SaveToCloud();
		}
	}


	public void SaveData(){
		for (int i=0; i<=GetTotalLevels(); i++){
			PlayerPrefs.SetInt("Score_"+i, GetBestScore(i));
			PlayerPrefs.SetInt("Star_"+i, GetLevelStars(i));
		}

		PlayerPrefs.Save();
	}
	
	public int GetLastUnlockedLevel(){
		// Levels up to 4 are open from the start; otherwise the result is the level after the
		// highest starred one, so stars on level 6 give 7.
		int RLevel = 4;

		for (int i=0; i<LevelScores.Count; i++){
			if (LevelScores[i].Stars > 0){
				if (LevelScores[i].Level+1 > RLevel){
					RLevel = LevelScores[i].Level+1;
				}
			}
		}

		return RLevel;
	}


	public int GetLevelStars(int level){
		for (int i=0; i<LevelScores.Count; i++){
			if (LevelScores[i].Level == level){
				return LevelScores[i].Stars;
			}
		}

		return 0;	
	}

	public int GetBestScore(int level){
		for (int i=0; i<LevelScores.Count; i++){
			if (LevelScores[i].Level == level){
				return LevelScores[i].Score;
			}
		}

		return 0;	
	}
	
	public int GetClassicModeTotalScore (){
		int score = 0;
		
		// Starts at index 1 to leave out level 0's survival score.
		for (int i=1; i<LevelScores.Count; i++){
			score+=LevelScores[i].Score;
		}
		
		return score;
	}
	
	public int GetTotalLevels(){
		return 22;
	}

	public int GetTotalCollectedStars(){

		int totalStars = 0;

		for (int i=0; i<LevelScores.Count; i++){
			totalStars += LevelScores[i].Stars;
		}

		return totalStars;
	}

	public int GetTotalPossibleStars(){
		return GetTotalLevels()*3;
	}
}
