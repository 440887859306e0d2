/*
 * Keeps ready-made, inactive instances of game prefabs so gameplay reuses objects instead of
 * creating them. Awake fills a fixed-size list for each kind, and getInstance gives callers this
 * one manager. For coins, sparkles and obstacles, a getter returns the first inactive item, or
 * null if all are active. The caller activates the item, and ResetPool deactivates them in bulk.
 * Warning signs and dust effects work as free lists instead. Getting one removes it from the list,
 * caching one puts it back, and a new instance is created when the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour {
	public GameObject WarningPrefab;
	public GameObject DustEffect;
	/// <summary>
	/// The list holds only idle dust effects. An effect is out of the list while it is in use.
	/// </summary>
	private List<Dust> DustPool;
	public GameObject CoinPrefab;
	private List<GameObject> CoinPool;
	public GameObject CoinSparklePrefab;
	private List<GameObject> CoinSparklePool;
	public GameObject HunterPrefab;
	private List<GameObject> HunterPool;
	public GameObject CavemenPrefab;
	private List<GameObject> CavemenPool;
	public GameObject BehivePrefab;
	private List<BeeHive> BehivePool;
	public GameObject SeeSawPrefab;
	private List<GameObject> SeeSawPool;
	public GameObject CoconutBunchPrefab;
	private List<GameObject> CoconutBunchPool;
	public GameObject MonkeyPrefab;
	private List<GameObject> MonkeyPool;
	public GameObject SnakePrefab;
	private List<GameObject> SnakePool;
	public GameObject JaguarPrefab;
	private List<GameObject> JaguarPool;
	public GameObject RotatintTreePrefab;
	private List<GameObject> RotatingTreePool;
	public GameObject TNTPrefab;
	private List<GameObject> TNTPool;
	public GameObject EaglePrefab;
	private List<GameObject> EaglePool;

	/// <summary>
	/// This is set in Awake, so getInstance returns null before that runs.
	/// </summary>
	private static PoolManager instance = null;
	/// <summary>
	/// This list starts empty and grows only through CacheWarningSign.
	/// </summary>
	private List<Warning> WarningPool;

	// Use this for initialization
	void Awake () {
		instance = this;
		WarningPool = new List<Warning>();
		DustPool = new List<Dust>();
		// Five dust effects are created up front. More are created on demand by GetDustEffect.
		for(int i = 0; i < 5; i++)
		{
			GameObject t = Instantiate(DustEffect, transform.position, Quaternion.identity) as GameObject;
			t.SetActive(false);
			DustPool.Add(t.GetComponent<Dust>());
		}
		CoinPool = new List<GameObject>();
		// Forty coins are created, so at most 40 can be active at once. After that, GetPooledCoin
		// returns null.
		for(int i = 0; i < 40; i++)
		{
			GameObject t = Instantiate(CoinPrefab) as GameObject;
			t.SetActive(false);
			CoinPool.Add(t);
		}
		CoinSparklePool = new List<GameObject>();
		for(int i = 0; i < 5; i++)
		{
			GameObject t = Instantiate(CoinSparklePrefab) as GameObject;
			t.SetActive(false);
			CoinSparklePool.Add(t);
		}
		HunterPool = new List<GameObject>();
		for(int i = 0; i < 10; i++)
		{
			GameObject t = Instantiate(HunterPrefab) as GameObject;
			HunterPool.Add(t);
			t.SetActive(false);
		}
		CavemenPool = new List<GameObject>();
		for(int i = 0; i < 5; i++)
		{
			GameObject t = Instantiate(CavemenPrefab) as GameObject;
			CavemenPool.Add(t);
			t.SetActive(false);
		}
		BehivePool = new List<BeeHive>();
		for(int i = 0; i < 6; i++)
		{
			GameObject t = Instantiate(BehivePrefab) as GameObject;
			BehivePool.Add(t.GetComponent<BeeHive>());
			t.SetActive(false);
		}
		SeeSawPool = new List<GameObject>();
		for(int i = 0; i < 4; i++)
		{
			GameObject t = Instantiate(SeeSawPrefab) as GameObject;
			SeeSawPool.Add(t);
			t.SetActive(false);
		}
		CoconutBunchPool = new List<GameObject>();
		for(int i = 0; i < 4; i++)
		{
			GameObject t = Instantiate(CoconutBunchPrefab) as GameObject;
			CoconutBunchPool.Add(t);
			t.SetActive(false);
		}
		MonkeyPool = new List<GameObject>();
		for(int i = 0; i < 2; i++)
		{
			GameObject t = Instantiate(MonkeyPrefab) as GameObject;
			MonkeyPool.Add(t);
			t.SetActive(false);
		}
		SnakePool = new List<GameObject>();
		for(int i = 0; i < 2; i ++)
		{
			GameObject t = Instantiate(SnakePrefab) as GameObject;
			SnakePool.Add(t);
			t.SetActive(false);
		}
		JaguarPool = new List<GameObject>();
		for(int i = 0; i < 3; i ++)
		{
			GameObject t = Instantiate(JaguarPrefab) as GameObject;
			JaguarPool.Add(t);
			t.SetActive(false);
		}
		RotatingTreePool = new List<GameObject>();
		for(int i = 0; i < 10; i ++)
		{
			GameObject t = Instantiate(RotatintTreePrefab) as GameObject;
			RotatingTreePool.Add(t);
			t.SetActive(false);
		}
		TNTPool = new List<GameObject>();
		for(int i = 0; i < 2; i++)
		{
			GameObject t = Instantiate(TNTPrefab) as GameObject;
			TNTPool.Add(t);
			t.SetActive(false);
		}
		EaglePool = new List<GameObject>();
		for(int i = 0; i < 2; i++)
		{
			GameObject t = Instantiate(EaglePrefab) as GameObject;
			EaglePool.Add(t);
			t.SetActive(false);
		}
	}

	public void ResetPool()
	{
		// Only the fixed-size pools are cleared here. Warning signs, dust effects and coin
		// sparkles are left as they are.
		for(int i = 0; i < CoinPool.Count; i ++)
		{
			CoinPool[i].SetActive(false);
		}
		for(int i = 0; i < HunterPool.Count; i ++)
		{
			HunterPool[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < CavemenPool.Count; i ++)
		{
			CavemenPool[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < BehivePool.Count; i ++)
		{
			BehivePool[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < SeeSawPool.Count; i ++)
		{
			SeeSawPool[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < CoconutBunchPool.Count; i ++)
		{
			CoconutBunchPool[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < MonkeyPool.Count; i ++)
		{
			MonkeyPool[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < SnakePool.Count; i++)
		{
			SnakePool[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < JaguarPool.Count; i++)
		{
			JaguarPool[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < RotatingTreePool.Count; i++)
		{
			RotatingTreePool[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < TNTPool.Count; i++)
		{
			TNTPool[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < EaglePool.Count; i++)
		{
			EaglePool[i].gameObject.SetActive(false);
		}
	}
	
	public Warning GetWarningSign()
	{
		// A new instance is created at the manager's position when the list is empty. It joins the
		// list only once it is cached.
		if(WarningPool.Count == 0)
		{
			GameObject w = Instantiate(WarningPrefab, transform.position, Quaternion.identity) as GameObject;
			return w.GetComponent<Warning>();
		}
		// The sign is taken from the front of the list and activated before it is returned.
		Warning w1 = WarningPool[0];
		WarningPool.RemoveAt(0);
		w1.gameObject.SetActive(true);
		return w1;
	}
	
	public void CacheWarningSign(Warning warningInstance)
	{
		warningInstance.gameObject.SetActive(false);
		// Caching the same instance twice adds it twice, so two later gets could return the same
		// object.
		WarningPool.Add(warningInstance);
	}
	
	public Dust GetDustEffect()
	{
		if(DustPool.Count == 0)
		{
			GameObject t = Instantiate(DustEffect, transform.position, Quaternion.identity) as GameObject;
			return t.GetComponent<Dust>();
		}
		Dust d = DustPool[0];
		DustPool.RemoveAt(0);
		// Unlike GetWarningSign, the dust effect is returned still inactive.
		return d;
	}
	
	public void CacheDustEffect(Dust dust)
	{
		// The effect is added back to the list, then deactivated.
		DustPool.Add(dust);
		dust.gameObject.SetActive(false);
	}
	public GameObject GetPooledCoin()
	{
		// The item is found but not activated. Two calls before the caller activates it return the
		// same object.
		for(int i = 0; i < CoinPool.Count; i++)
		{
			if(!CoinPool[i].activeInHierarchy)
				return CoinPool[i];
		}
		// Callers must handle null when every coin is in use.
		return null;
		
	}
	
	public GameObject GetPooledCoinSparkle()
	{
		for(int i = 0; i < CoinSparklePool.Count; i++)
		{
			if(!CoinSparklePool[i].activeInHierarchy)
				return CoinSparklePool[i];
		}
		return null;
	}
	
	public GameObject GetPooledHunter()
	{
		for(int i = 0; i < HunterPool.Count; i++)
		{
			if(!HunterPool[i].activeInHierarchy)
				return HunterPool[i];
		}
		return null;
	}
	
	public GameObject GetPooledCaveman()
	{
		for(int i = 0; i < CavemenPool.Count; i++)
		{
			if(!CavemenPool[i].activeInHierarchy)
				return CavemenPool[i];
		}
		return null;
	}
	
	public BeeHive GetPooledBehive()
	{
		for(int i = 0; i < BehivePool.Count; i++)
		{
			if(!BehivePool[i].gameObject.activeInHierarchy)
				return BehivePool[i];
		}
		return null;
	}
	
	public GameObject GetPooledSeeSaw()
	{
		for(int i = 0; i < SeeSawPool.Count; i++)
		{
			if(!SeeSawPool[i].gameObject.activeInHierarchy)
				return SeeSawPool[i];
		}
		return null;
	}
	
	public GameObject GetPooledCoconutBunch()
	{
		for(int i = 0; i < CoconutBunchPool.Count; i++)
		{
			if(!CoconutBunchPool[i].gameObject.activeInHierarchy)
				return CoconutBunchPool[i];
		}
		return null;
	}
	
	public GameObject GetPooledMonkey()
	{
		for(int i = 0; i < MonkeyPool.Count; i++)
		{
			if(!MonkeyPool[i].gameObject.activeInHierarchy)
				return MonkeyPool[i];
		}
		return null;
	}
	
	public GameObject GetPooledSnake()
	{
		for(int i = 0; i < SnakePool.Count; i++)
		{
			if(!SnakePool[i].gameObject.activeInHierarchy)
				return SnakePool[i];
		}
		return null;
	}
	
	public GameObject GetPooledJaguar()
	{
		for(int i = 0; i < JaguarPool.Count; i++)
		{
			if(!JaguarPool[i].gameObject.activeInHierarchy)
				return JaguarPool[i];
		}
		return null;
	}
	
	public GameObject GetPooledRotatingTree()
	{
		for(int i = 0; i < RotatingTreePool.Count; i++)
		{
			// activeSelf reads only the object's own flag. The earlier getters use
			// activeInHierarchy, which also counts parents.
			if(!RotatingTreePool[i].gameObject.activeSelf)
				return RotatingTreePool[i];
		}
		return null;
	}
	
	public GameObject GetPooledTNT()
	{
		for(int i = 0; i < TNTPool.Count; i++)
		{
			if(!TNTPool[i].gameObject.activeSelf)
				return TNTPool[i];
		}
		return null;
	}
	
	public GameObject GetPooledEagle()
	{
		for(int i = 0; i < EaglePool.Count; i++)
		{
			if(!EaglePool[i].gameObject.activeSelf)
				return EaglePool[i];
		}
		return null;
	}

	/// <summary>
	/// This returns the last PoolManager whose Awake ran.
	/// </summary>
	public static PoolManager getInstance()
	{
		return instance;
	}
}
