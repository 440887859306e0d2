/*
 * Runs the paged level-selection screen. A pool of 20 LevelNumber tiles is refilled for each page
 * by SetPage from ScoreManager's unlocked level and star data. A page change slides the tile
 * container off one side, jumps it to the other, refills it and slides it back to x 0. A level
 * flagged in GameManager.LevelUnlockEffect starts at zero scale and grows in once the slide ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSelection : MonoBehaviour 
{
	public GameObject LevelPrefab;
	public GameObject Levels;

	public GameObject PrevButton;
	public GameObject NextButton;

	private List<LevelNumber> levelItems = new List<LevelNumber>();

	private float SlideSpeed = 45f;
	private int Page = 1;

	private void Awake()
	{
		// The same 20 tiles are reused on every page; SetPage only reassigns their numbers and
		// states.
		for(int i=0; i<20; i++)
		{
			GameObject newItem = (GameObject)GameObject.Instantiate(LevelPrefab);
			newItem.transform.parent = Levels.transform;
			levelItems.Add(newItem.GetComponent<LevelNumber>());
		}
	}

	private void Start()
	{
		transform.parent = Camera.main.transform;
		transform.localPosition = new Vector3(0, 1.5f, 10);
	}

	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(GameManager.GameMode == GameManager.GameModes.LevelSelection)
			{
				SoundManager.current.PlayClickSound();
				GameManager.getInstance().ShowModeSelection();
				Destroy(gameObject);
			}
		}
	}

	private void OnEnable()
	{
		StopAllCoroutines();
		// Opens on the page that holds the last unlocked level; for example, level 27 gives (26 /
		// 20) + 1 = page 2.
		Page = Mathf.FloorToInt((ScoreManager.current.GetLastUnlockedLevel() - 1) / 20) + 1;

		StartCoroutine(AnimateArrows());

		// Starts off to the right so that SlideIn(true) moves the tiles in toward 0.
		Levels.transform.localPosition = new Vector3(10, 0, 0);

		SoundManager.current.PlayArrowShoot();
		StartCoroutine(SlideIn(true));
	}

	private IEnumerator AnimateArrows()
	{
		PrevButton.transform.localPosition = new Vector3(-3.2f, PrevButton.transform.localPosition.y, PrevButton.transform.localPosition.z);
		NextButton.transform.localPosition = new Vector3(3.2f, NextButton.transform.localPosition.y, NextButton.transform.localPosition.z);

		// Each cycle moves both arrows inward by deltaTime/2 per frame for 15 frames and then back
		// out, so the drift depends on frame times.
		while(this.gameObject.activeSelf) 
		{
			for(int i=0; i<15; i++)
			{
				PrevButton.transform.localPosition = new Vector3(PrevButton.transform.localPosition.x + UnityEngine.Time.deltaTime / 2.0f, PrevButton.transform.localPosition.y, PrevButton.transform.localPosition.z);
				NextButton.transform.localPosition = new Vector3(NextButton.transform.localPosition.x - UnityEngine.Time.deltaTime / 2.0f, NextButton.transform.localPosition.y, NextButton.transform.localPosition.z);
				yield return null;
			}
			for(int i=0; i<15; i++)
			{
				NextButton.transform.localPosition = new Vector3(NextButton.transform.localPosition.x + UnityEngine.Time.deltaTime / 2.0f, NextButton.transform.localPosition.y, NextButton.transform.localPosition.z);
				PrevButton.transform.localPosition = new Vector3(PrevButton.transform.localPosition.x - UnityEngine.Time.deltaTime / 2.0f, PrevButton.transform.localPosition.y, PrevButton.transform.localPosition.z);
				yield return null;
			}
			yield return null;
		}
		yield return null;
	}

	private IEnumerator ShowUnlockEffect(LevelNumber item)
	{
		SoundManager.current.PlayLevelUnlockSound();

		yield return new WaitForSeconds(0.1f);

		for(int i=0; i<=30; i++)
		{
			item.gameObject.transform.localScale = new Vector3(i/30.0f, i/30.0f, i/30.0f);
			yield return null;
		}
		yield return null;
	}

	public void SetPage(int newPage)
	{
		int totalLevels = ScoreManager.current.GetTotalLevels();
		int lastLevel = ScoreManager.current.GetLastUnlockedLevel();
		Page = newPage;

		if(Page <= 1)
		{
			PrevButton.SetActive(false);
		}
		else
		{
			PrevButton.SetActive(true);
		}

		// The integer division runs before CeilToInt, so this equals floor((total - 1) / 20). For
		// example, with 60 levels the next arrow is hidden from page 3 on.
		if(Page > Mathf.CeilToInt((totalLevels - 1) / 20))
		{
			NextButton.SetActive(false);
		}
		else
		{
			NextButton.SetActive(true);
		}

		for(int i=0; i<levelItems.Count; i++)
		{
			levelItems[i].gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			// Tiles past the total are hidden and tiles past the last unlocked level are locked.
			// SetStars runs before SetLevelNumber because the latter skips digits on locked tiles.
			int num = (Page - 1) * 20 + (i + 1);
			if(num <= totalLevels)
			{
				levelItems[i].gameObject.SetActive(true);
				if(num > lastLevel)
				{
					//locked
					levelItems[i].SetStars(-1);
				}
				else
				{
					levelItems[i].SetStars(ScoreManager.current.GetLevelStars(num));
				}
				levelItems[i].SetLevelNumber(num);
				if(num == GameManager.getInstance().LevelUnlockEffect)
				{
					levelItems[i].gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
					// Clearing the flag to -1 makes the grow-in play only once.
					GameManager.getInstance().LevelUnlockEffect = -1;
				}
			}
			else
			{
				levelItems[i].gameObject.SetActive(false);
			}
		}
	}

	public void NextPage()
	{
		// The x == 0 test blocks a second page change during a slide. SlideIn clamps to exactly 0,
		// so the test passes once a slide ends.
		if(Levels.transform.localPosition.x == 0) StartCoroutine(ShowNextPage());
	}

	public void PrevPage()
	{
		if(Levels.transform.localPosition.x == 0) StartCoroutine(ShowPrevPage());
	}

	private IEnumerator ShowNextPage()
	{
		SoundManager.current.PlayArrowShoot();

		// Slides left at SlideSpeed units per second until at or past -10, then jumps to +10 so
		// the new page enters from the right.
		while(Levels.transform.localPosition.x > -10.0f)
		{
			Levels.transform.localPosition = new Vector3(Levels.transform.localPosition.x - SlideSpeed * Time.deltaTime, Levels.transform.localPosition.y, Levels.transform.localPosition.z);
			yield return null;
		}

		Levels.transform.localPosition = new Vector3(10, 0, 0);

		Page ++;

		StartCoroutine(SlideIn(true));
		yield return null;
	}

	private IEnumerator ShowPrevPage()
	{
		SoundManager.current.PlayArrowShoot();

		while(Levels.transform.localPosition.x < 10.0f)
		{
			Levels.transform.localPosition = new Vector3(Levels.transform.localPosition.x + SlideSpeed * Time.deltaTime, Levels.transform.localPosition.y, Levels.transform.localPosition.z);
			yield return null;
		}
		
		Levels.transform.localPosition = new Vector3(-10, 0, 0);

		Page --;

		StartCoroutine(SlideIn(false));
		yield return null;
	}
	
	private IEnumerator SlideIn(bool leftSide)
	{
		// The page is refilled while the container is still off screen.
		SetPage(Page);

		float newXPosition = 0;

		if(leftSide)
		{
			while(Levels.transform.localPosition.x > 0)
			{
				newXPosition = Levels.transform.localPosition.x - SlideSpeed * Time.deltaTime;
				if(newXPosition < 0) newXPosition = 0;

				Levels.transform.localPosition = new Vector3(newXPosition, Levels.transform.localPosition.y, Levels.transform.localPosition.z);
				yield return null;
			}
		}
		else
		{
			while(Levels.transform.localPosition.x < 0)
			{
				newXPosition = Levels.transform.localPosition.x + SlideSpeed * Time.deltaTime;
				if(newXPosition > 0) newXPosition = 0;

				Levels.transform.localPosition = new Vector3(newXPosition, Levels.transform.localPosition.y, Levels.transform.localPosition.z);
				yield return null;
			}
		}

		// Only tiles that SetPage zeroed for the unlock effect have scale 0 here.
		for(int i=0; i<levelItems.Count; i++)
		{
			if(levelItems[i].transform.localScale.x == 0)
			{
				StartCoroutine(ShowUnlockEffect(levelItems[i]));
			}
		}

		yield return null;
	}
}
