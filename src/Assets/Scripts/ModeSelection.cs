/*
 * Shows the player's best score and star progress on a menu panel, and returns to the main menu
 * when Escape is pressed. Start attaches the panel to the main camera and fills in both readouts
 * once, using values from ScoreManager. Each number is drawn with digit sprites: the code splits
 * the value into decimal digits, picks a sprite from numbers for each digit, and hides the leading
 * slots it does not need. The Escape check only runs while GameManager.GameMode is ModeSelection.
 */
using UnityEngine;

public class ModeSelection : MonoBehaviour {
	/// <summary>
	/// Slots 0 to 2 show the collected stars, with slot 2 as the ones digit. Slots 3 to 5 show the
	/// possible total.
	/// </summary>
	public SpriteRenderer[] ClassicDigits;
	/// <summary>
	/// There are four slots: slot 0 is the thousands digit and slot 3 is the ones digit.
	/// </summary>
	public SpriteRenderer[] SurvivalDigits;
	/// <summary>
	/// The index into this array is a digit value, so every lookup must fall between 0 and 9.
	/// </summary>
	public Sprite[] numbers;

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape) && GameManager.GameMode == GameManager.GameModes.ModeSelection)
		{
			SoundManager.current.PlayClickSound();
			GameManager.getInstance().ShowMainMenu();
			// The menu is shown first and then this panel is removed, so the panel never stays
			// visible on top of the menu.
			Destroy(gameObject);
		}
	}
	void Start () {
		// Parenting to the camera makes the panel move with the view. The local offset places it
		// 10 units ahead of the camera and 1.5 units up.
		transform.parent = Camera.main.transform;
		transform.localPosition = new Vector3(0, 1.5f, 10);
		// The best score is read with argument 0.
		int meters = ScoreManager.current.GetBestScore(0);
		SetMeters(meters);
		SetStars(ScoreManager.current.GetTotalCollectedStars(), ScoreManager.current.GetTotalPossibleStars());
	}

	private void SetStars(int stars, int total)
	{
		// Example: 7 stars turns on only slot 2, which shows 7.
		if(stars < 10)
		{
			ClassicDigits[0].gameObject.SetActive(false);
			ClassicDigits[1].gameObject.SetActive(false);
			ClassicDigits[2].gameObject.SetActive(true);
			ClassicDigits[2].sprite = numbers[stars];
		}
		else if(stars < 100)
		{
			ClassicDigits[0].gameObject.SetActive(false);
			ClassicDigits[1].gameObject.SetActive(true);
			ClassicDigits[2].gameObject.SetActive(true);
			// Integer division already rounds down, so 47 gives 4 in slot 1 and 7 in slot 2.
			ClassicDigits[1].sprite = numbers[Mathf.FloorToInt(stars/10)];
			ClassicDigits[2].sprite = numbers[Mathf.FloorToInt(stars%10)];
		}
		else
		{
			ClassicDigits[0].gameObject.SetActive(true);
			ClassicDigits[1].gameObject.SetActive(true);
			ClassicDigits[2].gameObject.SetActive(true);
			// Example: 253 gives t = 2 and leaves 53, so the slots show 2, 5 and 3.
			int t = Mathf.FloorToInt(stars/100);
			stars -= t*100;
			ClassicDigits[0].sprite = numbers[t];
			ClassicDigits[1].sprite = numbers[Mathf.FloorToInt(stars/10)];
			ClassicDigits[2].sprite = numbers[Mathf.FloorToInt(stars%10)];
		}
		//total
		if(total < 10)
		{
			ClassicDigits[3].gameObject.SetActive(false);
			ClassicDigits[4].gameObject.SetActive(false);
			ClassicDigits[5].gameObject.SetActive(true);
			ClassicDigits[5].sprite = numbers[total];
		}
		else if(total < 100)
		{
			// Two-digit totals use slots 3 and 4 and hide slot 5. For example, 42 shows 4 in slot
			// 3 and 2 in slot 4.
			ClassicDigits[3].gameObject.SetActive(true);
			ClassicDigits[4].gameObject.SetActive(true);
			ClassicDigits[5].gameObject.SetActive(false);
			ClassicDigits[3].sprite = numbers[Mathf.FloorToInt(total/10)];
			ClassicDigits[4].sprite = numbers[Mathf.FloorToInt(total%10)];
		}
		else
		{
			ClassicDigits[3].gameObject.SetActive(true);
			ClassicDigits[4].gameObject.SetActive(true);
			ClassicDigits[5].gameObject.SetActive(true);
			// Example: 120 gives t = 1 and leaves 20, so the slots show 1, 2 and 0.
			int t = Mathf.FloorToInt(total/100);
			total -= t * 100;
			ClassicDigits[3].sprite = numbers[t];
			ClassicDigits[4].sprite = numbers[Mathf.FloorToInt(total/10)];
			ClassicDigits[5].sprite = numbers[Mathf.FloorToInt(total%10)];
		}
	}

	private void SetMeters(int meters)
	{
		// The clamp keeps the value within four digits, so every branch indexes numbers with 0 to
		// 9. Negative scores show 0.
		meters = Mathf.Clamp(meters, 0, 9999);
		if(meters < 10)
		{
			SurvivalDigits[0].gameObject.SetActive(false);
			SurvivalDigits[1].gameObject.SetActive(false);
			SurvivalDigits[2].gameObject.SetActive(false);
			SurvivalDigits[3].gameObject.SetActive(true);
			SurvivalDigits[3].sprite = numbers[meters];
		}
		else if(meters < 100)
		{
			SurvivalDigits[0].gameObject.SetActive(false);
			SurvivalDigits[1].gameObject.SetActive(false);
			SurvivalDigits[2].gameObject.SetActive(true);
			SurvivalDigits[3].gameObject.SetActive(true);
			// Example: 58 shows 5 in slot 2 and 8 in slot 3.
			SurvivalDigits[2].sprite = numbers[Mathf.FloorToInt(meters/10)];
			SurvivalDigits[3].sprite = numbers[Mathf.FloorToInt(meters%10)];
		}
		else if(meters < 1000)
		{
			SurvivalDigits[0].gameObject.SetActive(false);
			SurvivalDigits[1].gameObject.SetActive(true);
			SurvivalDigits[2].gameObject.SetActive(true);
			SurvivalDigits[3].gameObject.SetActive(true);
			int t = Mathf.FloorToInt(meters/100);
			meters -= t*100;
			SurvivalDigits[1].sprite = numbers[t];
			SurvivalDigits[2].sprite = numbers[Mathf.FloorToInt(meters/10)];
			SurvivalDigits[3].sprite = numbers[Mathf.FloorToInt(meters%10)];
		}
		else
		{
			SurvivalDigits[0].gameObject.SetActive(true);
			SurvivalDigits[1].gameObject.SetActive(true);
			SurvivalDigits[2].gameObject.SetActive(true);
			SurvivalDigits[3].gameObject.SetActive(true);
			// Example: 1234 peels off 1 and leaves 234, then peels off 2 and leaves 34, so the
			// slots show 1, 2, 3 and 4.
			int t = Mathf.FloorToInt(meters/1000);
			meters -= t*1000;
			SurvivalDigits[0].sprite = numbers[t];
			t = Mathf.FloorToInt(meters/100);
			meters -= t*100;
			SurvivalDigits[1].sprite = numbers[t];
			SurvivalDigits[2].sprite = numbers[Mathf.FloorToInt(meters/10)];
			SurvivalDigits[3].sprite = numbers[Mathf.FloorToInt(meters%10)];
		}
	}
}
