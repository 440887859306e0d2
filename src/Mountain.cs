/*
 * Scrolls a background object along x at MoveSpeed. When Bird.xPosition passes the object's x plus
 * HideMargin, the object jumps ahead by LoopWidth. When the bird is at x 0 or less and the game
 * mode is not the default value, the object returns to its start position.
 */
using UnityEngine;

public class Mountain : MonoBehaviour {
	
	public float MoveSpeed;
	
	private Vector3 StartPosition;
	public float LoopWidth = 20;
	public float HideMargin = 10;
	// Use this for initialization
	void Start () {
		StartPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(MoveSpeed != 0)
		{
			transform.position = new Vector3(transform.position.x + MoveSpeed * Time.deltaTime, transform.position.y, transform.position.z);
		}
		if(Bird.xPosition > transform.position.x + HideMargin)
		{
			// Example: at x = 5 with a HideMargin of 10, a bird at 16 moves the object to 25.
			transform.position = new Vector3(LoopWidth + transform.position.x, transform.position.y, transform.position.z);
		}
		else
		{
			if(Bird.xPosition <= 0 && GameManager.GameMode != default(GameManager.GameModes))
			{
				Reset();
			}
		}
	}
	
	void Reset()
	{
		transform.position = StartPosition;
	}
}
