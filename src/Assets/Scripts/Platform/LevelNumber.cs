/*
 * One tile of the level grid. SetStars marks the tile locked for a negative count or shows its
 * star sprite. SetLevelNumber places it in a four-by-five grid and draws its number from digit
 * sprites. A tap on an unlocked tile pulses it and starts that level.
 */
using UnityEngine;
using System.Collections;

public class LevelNumber : MonoBehaviour 
{
	public GameObject[] StarSprites;
	public GameObject LockedSprited;
	public SpriteRenderer[] digits;
	public Sprite[] AllNumbers;

	public int number = 1;
	public int stars = 0;

	private IEnumerator OnMouseDown()
	{		
		// Locked tiles hold stars of -1 and ignore taps.
		if(stars >= 0)
		{
			SoundManager.current.PlayClickSound();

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

			GameManager.getInstance().StartGame(number, false);
			// Destroys the tile's grandparent object once the level has been started.
			Destroy(transform.parent.parent.gameObject);
		}
	}

	public void SetStars(int starCount)
	{
		stars = starCount;

		if(starCount < 0)
		{
			LockedSprited.gameObject.SetActive(true);
			for(int i=0; i<StarSprites.Length; i++)
			{
				StarSprites[i].SetActive(false);
			}
			for(int i=0; i<digits.Length; i++)
			{
				digits[i].gameObject.SetActive(false);
			}
			return;
		}

		LockedSprited.gameObject.SetActive(false);

		for(int i=0; i<StarSprites.Length; i++)
		{
			// Only the sprite at index starCount stays active, so index 0 stands for zero stars. A
			// count at or beyond StarSprites.Length shows none.
			if(starCount == i)
			{
				StarSprites[i].SetActive(true);
			}
			else
			{
				StarSprites[i].SetActive(false);
			}
		}
	}

	public int GetLevelNumber()
	{
		return number;
	}

	public void SetLevelNumber(int level)
	{				
		number = level;

		// Four columns 1.6 apart and five rows 1.4 apart, repeating every 20 levels. For example,
		// level 27 gives column 26 % 4 = 2, so x = 0.8, and row (26 % 20) / 4 = 1, so y = 1.4.
		float xPosition = -2.4f + Mathf.FloorToInt((level - 1) % 4) * 1.6f;
		float yPosition = 2.8f - Mathf.FloorToInt(((level - 1) % 20) / 4) * 1.4f;
			
		transform.localPosition = new Vector2(xPosition, yPosition);
		// Digits are left alone on locked tiles, so SetStars must run before this call.
		if(stars < 0) return;

		// Slots are re-centered by digit count: one digit uses slot 1, two use slots 1 and 2, and
		// three use all three slots. Numbers of 1000 or more change no digits.
		if(level < 10) 
		{
			digits[0].gameObject.SetActive(false);
			digits[2].gameObject.SetActive(false);
			digits[1].gameObject.SetActive(true);

			digits[1].gameObject.transform.localPosition = new Vector2(0.3f, 0.0f);
			digits[1].sprite = AllNumbers[level];
		}
		else if(level < 100)
		{
			digits[0].gameObject.SetActive(false);
			digits[1].gameObject.SetActive(true);
			digits[1].gameObject.transform.localPosition = new Vector2(0.15f, 0.0f);
			digits[1].sprite = AllNumbers[Mathf.FloorToInt(level / 10)];

			digits[2].gameObject.SetActive(true);
			digits[2].gameObject.transform.localPosition = new Vector2(0.45f, 0.0f);
			digits[2].sprite = AllNumbers[Mathf.FloorToInt(level % 10)];
		}
		else if(level < 1000)
		{
			// For example, 153 gives 1 here, and the remaining 53 supplies 5 and 3.
			int digit1 = Mathf.FloorToInt(level / 100);
			digits[0].gameObject.SetActive(true);
			digits[0].gameObject.transform.localPosition = new Vector2(-0.05f, 0.0f);
			digits[0].sprite = AllNumbers[digit1];

			level = level - digit1 * 100;
			
			digits[1].gameObject.SetActive(true);
			digits[1].gameObject.transform.localPosition = new Vector2(0.3f, 0.0f);
			digits[1].sprite = AllNumbers[Mathf.FloorToInt(level / 10)];

			digits[2].gameObject.SetActive(true);
			digits[2].gameObject.transform.localPosition = new Vector2(0.65f, 0.0f);
			digits[2].sprite = AllNumbers[Mathf.FloorToInt(level % 10)];
		}
	}
}
