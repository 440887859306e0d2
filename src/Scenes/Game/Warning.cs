/*
 * A warning sign, taken from a pool, that blinks eight times at its given height, follows the bird
 * horizontally and goes back to the pool when done or when the game enters the Dead mode.
 */
using UnityEngine;
using System.Collections;

public class Warning : MonoBehaviour 
{	
	private void Awake()
	{
		renderer.enabled = false;
	}
	
	private void LateUpdate()
	{
		// Runs after movement each frame, so the sign tracks the bird's x and overrides the -2
		// that Show sets.
		transform.position = new Vector3(Bird.xPosition,transform.position.y,1);
		
		if(GameManager.GameMode == GameManager.GameModes.Dead)
		{
			StopAllCoroutines();
			
			PoolManager.getInstance().CacheWarningSign(this);
		}
	}
	
	public void Show(float yPosition)
	{
		transform.position = new Vector3(-2,yPosition,1);
		StartCoroutine(ShowWarning());
	}
	
	private IEnumerator ShowWarning()
	{
		// Eight on/off cycles of 0.2 s each, about 1.6 s in all.
		for (int i=0;i<8;i++)
		{
			renderer.enabled = true;
			yield return new WaitForSeconds(0.1f);
			renderer.enabled = false;
			yield return new WaitForSeconds(0.1f);
		}
		
		PoolManager.getInstance().CacheWarningSign(this);
		
		yield return null;
	}
}
