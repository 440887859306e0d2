/*
 * Each time it is enabled, the dust effect returns itself to the pool after ShowTime seconds.
 */
using UnityEngine;
using System.Collections;

public class Dust : MonoBehaviour 
{
	public float ShowTime = 0.5f;
	
	private void OnEnable()
	{
		StartCoroutine(ShowDust());
	}
	
	private IEnumerator ShowDust()
	{
		yield return new WaitForSeconds(ShowTime);
		
		PoolManager.getInstance().CacheDustEffect(this);
	}
}
