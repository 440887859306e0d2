/*
 * Shows the game-over panel each time it is enabled. It picks the survival layout when
 * GameManager.CurrentLevel is 0 and the classic layout otherwise. For survival it reads the stored
 * best first. CountScores then records the run with ScoreManager and counts the score up on digit
 * sprites through SetDisplayScore, carrying the best score along once it is passed. Escape in Dead
 * mode returns to the matching selection screen and hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class GameOver : MonoBehaviour 
{
	public GameObject ClassicGameOver;
	public GameObject SurvivalGameOver;
	public SpriteRenderer[] ScoreDigits;
	public SpriteRenderer[] BestScoreDigits;
	public Sprite[] AllDigits;

	private int displayScore = 0;
	private int displayBestScore = 0;

	private AudioSource scoreSound;

	private void Awake()
	{
		scoreSound = GetComponent<AudioSource>();
	}	

	private void OnEnable()
	{
		// Stops a count left running from an earlier showing before a new one starts.
		StopAllCoroutines();

		if(GameManager.getInstance().CurrentLevel == 0)
		{
			// Read before CountScores calls OnLevelCompleted, so the comparison there still sees
			// the old best and can spot a new record.
			displayBestScore = ScoreManager.current.GetBestScore(0);
			SetDisplayScore(displayBestScore, true);
			SetDisplayScore(0, false);

			ClassicGameOver.SetActive(false);
			SurvivalGameOver.SetActive(true);

			StartCoroutine(CountScores());
		}
		else
		{
			ClassicGameOver.SetActive(true);
			SurvivalGameOver.SetActive(false);

			FacebookConnection.current.SubmitStats(GameManager.getInstance().CurrentLevel, 0, 0, false, Bird.Meters, GameManager.getInstance().GetCollectedCoins());
		}

	}

	private void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(GameManager.GameMode == GameManager.GameModes.Dead)
			{
				SoundManager.current.PlayClickSound();
				if(GameManager.getInstance().CurrentLevel == 0)
				{
					GameManager.getInstance().ShowModeSelection();
				}
				else
				{
					GameManager.getInstance().ShowLevelSelect();
				}
				this.gameObject.SetActive(false);
			}
		}
	}

	private IEnumerator CountScores()
	{
		// The volume scales from Util.SoundVolume; for example, 60 gives 0.5.
		scoreSound.volume = Util.SoundVolume / 120.0f;
		scoreSound.Play();

		ScoreManager.current.OnLevelCompleted(GameManager.getInstance().CurrentLevel, 0, Bird.Meters, true);

		if(GameManager.getInstance().CurrentLevel == 0 && Bird.Meters > displayBestScore)
		{
			FacebookConnection.current.PublishScore(Bird.Meters);
		}

		FacebookConnection.current.SubmitStats(0, Bird.Meters, 0, true, Bird.Meters, GameManager.getInstance().GetCollectedCoins());

		displayScore = 0;
		// Raises the shown score by one per step. WaitForSeconds(0.01f) lasts at least one frame,
		// so 300 meters takes about 5 seconds at 60 frames per second.
		for(int i=1; i<=Bird.Meters; i++)
		{
			displayScore = i;
			SetDisplayScore(displayScore, false);

			if(displayBestScore < displayScore)
			{
				displayBestScore = displayScore;
				SetDisplayScore(displayBestScore, true);
			}
			yield return new WaitForSeconds(0.01f);
		}

		scoreSound.Stop();

		yield return null;
	}

	public void SetDisplayScore(int score, bool best)
	{
		// Values above 9999 show as 9999 and negatives show as 0. All four slots are hidden first.
		// Then only as many leading slots as the number has digits are filled, most significant
		// first; for example, 407 puts 4, 0 and 7 in slots 0 to 2 and leaves slot 3 hidden.
		score = Mathf.Clamp(score, 0, 9999);

		SpriteRenderer digit1 = ScoreDigits[0];
		SpriteRenderer digit2 = ScoreDigits[1];
		SpriteRenderer digit3 = ScoreDigits[2];
		SpriteRenderer digit4 = ScoreDigits[3];

		if(best)
		{
			digit1 = BestScoreDigits[0];
			digit2 = BestScoreDigits[1];
			digit3 = BestScoreDigits[2];
			digit4 = BestScoreDigits[3];
		}

		digit1.gameObject.SetActive(false);
		digit2.gameObject.SetActive(false);
		digit3.gameObject.SetActive(false);
		digit4.gameObject.SetActive(false);

		if(score < 10)
		{
			digit1.sprite = AllDigits[score];
			digit1.gameObject.SetActive(true);
		}
		else if(score < 100)
		{	
			digit1.sprite = AllDigits[GetDigit(0, score)];
			digit2.sprite = AllDigits[GetDigit(1, score)];

			digit1.gameObject.SetActive(true);
			digit2.gameObject.SetActive(true);
		}
		else if(score < 1000)
		{ 	
			digit1.sprite = AllDigits[GetDigit(0, score)];
			digit2.sprite = AllDigits[GetDigit(1, score)];
			digit3.sprite = AllDigits[GetDigit(2, score)];

			digit1.gameObject.SetActive(true);
			digit2.gameObject.SetActive(true);
			digit3.gameObject.SetActive(true);
		}
		else if(score < 10000)
		{
			digit1.sprite = AllDigits[GetDigit(0, score)];
			digit2.sprite = AllDigits[GetDigit(1, score)];
			digit3.sprite = AllDigits[GetDigit(2, score)];
			digit4.sprite = AllDigits[GetDigit(3, score)];

			digit1.gameObject.SetActive(true);
			digit2.gameObject.SetActive(true);
			digit3.gameObject.SetActive(true);
			digit4.gameObject.SetActive(true);
		}
	}

	private int GetDigit(int index, int number)
	{
		// Reads the decimal digit at index counted from the left, so index must be below the
		// number's digit count.
		string digitsOfNumber = number.ToString();
		int digit = int.Parse(digitsOfNumber.Substring(index, 1));
		return digit;
	}
}
