/*
 * Drives one obstacle column made of child top and bottom trunks plus a bush. The column scrolls
 * sideways, can bob or sweep vertically, and can carry a monkey, snake, jaguar or shaking falling
 * trunk. Awake fixes a default layout that Reset restores, so pooled columns can be reused.
 * IsMoving is shared by every movement starter: only one movement coroutine runs until StopMoving
 * or Reset clears it. Several routines wait on Bird.xPosition, so their timing depends on how far
 * the bird is from this column.
 */
using UnityEngine;
using System.Collections;

public class Trunk : MonoBehaviour 
{
	public float DefaultYPosition = 2f;

	public bool MoveTopTrunk = false;
	public bool MoveBottomTrunk = false;
	
	/// <summary>
	/// Captured in Awake and restored by Reset.
	/// </summary>
	private Vector3 StartPosition;
	
	/// <summary>
	/// Captured after SetYPosition(DefaultYPosition), so Reset returns the children to the default
	/// gap rather than their scene positions.
	/// </summary>
	private Vector3 TopTrunkPosition;
	private Vector3 BottomTrunkPosition;
	
	private bool IsMoving = false;
	private float MoveUpDownSpeed = 0.7f;
	
	private GameObject TopTrunk;
	private GameObject BottomTrunk;
	private GameObject Bush;
	
	private bool ShouldHoldBird = false;
	private float HoldBirdTime = 0f;
	
	private GameObject monkeyRef;
	private GameObject snakeRef;
	private GameObject fallingTrunk;

	/// <summary>
	/// Set only by SetYPosition; the movement coroutines never update it.
	/// </summary>
	private float middleYPosition;
	
	private void Awake()
	{
		//Positions
		StartPosition = transform.position;

		//References
		TopTrunk = transform.Find("Top").gameObject;
		// Find returns null if a child named "Top", "Bottom" or "Bush" is missing, and .gameObject
		// then throws, so the prefab must have all three.
		BottomTrunk = transform.Find("Bottom").gameObject;
		Bush = transform.Find("Bush").gameObject;
		
		//Set Location
		SetYPosition(DefaultYPosition);
		
		//Positions
		TopTrunkPosition = TopTrunk.transform.position;
		BottomTrunkPosition = BottomTrunk.transform.position;		
	}
	
	private void Update()
	{
		if (ShouldHoldBird)
		{
			// Fires once, when the column comes within 2 units ahead of the bird; the flag and
			// time are then cleared so the hold is not reapplied each frame.
			if (transform.position.x <= Bird.xPosition + 2f)
			{
				Bird.StayNoMoveTime = HoldBirdTime;
				ShouldHoldBird = false;
				HoldBirdTime = 0f;
			}
		}
	}
	
	public Vector3 GetCoinPosition()
	{
		// Both cases use the same x and y; only z differs, 0 while the column moves and 1 when it
		// is still.
		if(IsMoving)
			return new Vector3(transform.position.x, middleYPosition, 0);
		else
			return new Vector3(transform.position.x, middleYPosition, 1);
	}
	
	public void HideTop()
	{
		TopTrunk.SetActive(false);	
	}
	
	public void HideBottom()
	{
		BottomTrunk.SetActive(false);
		Bush.SetActive(false);
	}
	
	public void HoldBird(float holdTime)
	{
		HoldBirdTime = holdTime;
		ShouldHoldBird = true;
	}
	
	public void StartFastMove(bool upDown)
	{
		if (!IsMoving)
		{
			// The flag is set before the coroutine starts, so a second call in the same frame is
			// ignored.
			IsMoving = true;
			StartCoroutine(FastMoveUpDown(upDown));
		}
	}
	
	public void StartMoving()
	{
		if (!IsMoving)
		{
			IsMoving = true;
			StartCoroutine(MoveUpDown());
		}
	}
	
	public void StopMoving()
	{
		// Also cancels a pending FallTrunk coroutine, since all coroutines on this component are
		// stopped.
		StopAllCoroutines();
		IsMoving = false;	
	}
	
	public void AddMonkey(GameObject MonkeyObject,float delay)
	{
		monkeyRef = MonkeyObject;
		
		// With the default y of 2 the top trunk sits at 6, so the monkey goes on the top trunk; it
		// goes on the bottom only when the top has been raised to 10 or more.
		if(TopTrunk.transform.position.y >= 10)
			monkeyRef.transform.parent = BottomTrunk.transform;
		else
			monkeyRef.transform.parent = TopTrunk.transform;
		
		monkeyRef.SetActive(true);
		
		monkeyRef.GetComponent<Monkey>().Reset(delay);
	}
	
	public void AddSnake(GameObject SnakeObject,float yPos)
	{
		snakeRef = SnakeObject;
		snakeRef.SetActive(true);
		snakeRef.transform.parent = TopTrunk.transform;
		snakeRef.GetComponent<Snake>().Reset(yPos);
		
		// Widens the gap: with the top at 6 the bottom moves to 6 - 14.8 = -8.8, instead of the
		// -5.2 that SetYPosition gives.
		BottomTrunk.transform.position = new Vector3(BottomTrunk.transform.position.x,TopTrunk.transform.position.y - 14.8f,BottomTrunk.transform.position.z);
	}
	
	public void AddJaguar(GameObject JaguarObject)
	{
		// middleYPosition < 4.5 means SetYPosition got less than 6. The jaguar then stands at a
		// fixed y of -3.7 and the bottom trunk and bush are hidden; otherwise the bottom drops to
		// 16.5 below the top and the jaguar stands 4 above it.
		if(middleYPosition < 4.5f)
		{
			JaguarObject.transform.position = new Vector3(BottomTrunk.transform.position.x  - 0.5f,-3.7f,0);
			JaguarObject.SetActive(true);
			HideBottom();
		}
		else
		{
			BottomTrunk.transform.position = new Vector3(BottomTrunk.transform.position.x,TopTrunk.transform.position.y-16.5f,BottomTrunk.transform.position.z);
			JaguarObject.transform.position = new Vector3(BottomTrunk.transform.position.x  - 0.5f,BottomTrunk.transform.position.y+4f,0);
			JaguarObject.SetActive(true);
		}
	}
	
	public void AddFallingTrunk(GameObject _fallingTrunk,float delay)
	{
		fallingTrunk = _fallingTrunk;
		fallingTrunk.transform.parent = TopTrunk.transform;
		
		// The coroutine runs independently; the bottom trunk is lowered by 2 right away, not when
		// the trunk falls.
		StartCoroutine(FallTrunk(delay));
		
		BottomTrunk.transform.position = new Vector3(BottomTrunk.transform.position.x,BottomTrunk.transform.position.y-2,BottomTrunk.transform.position.z);		
	}
	
	IEnumerator FallTrunk(float delay)
	{
		// Waits until the bird is within 6 units of the column.
		while(Bird.xPosition < transform.position.x-6)
			yield return null;
		
		yield return new WaitForSeconds(delay);
		
		// Ten left/right jiggles of 0.04 units, each 0.08 s, so the shake lasts about 0.8 s before
		// the drop.
		for(int i=0;i<10;i++)
		{
			fallingTrunk.transform.position = new Vector2(fallingTrunk.transform.position.x + 0.04f,fallingTrunk.transform.position.y);
			yield return new WaitForSeconds(0.04f);
			fallingTrunk.transform.position = new Vector2(fallingTrunk.transform.position.x - 0.04f,fallingTrunk.transform.position.y);
			yield return new WaitForSeconds(0.04f);
		}
		
		// Turning off kinematic hands the trunk to 2D physics, and the sideways force tips it
		// over.
		fallingTrunk.rigidbody2D.isKinematic = false;
		fallingTrunk.rigidbody2D.AddForce(new Vector2(300,0));
		yield return null;		
	}
	
	public void Reset()
	{
		//Monkey
		if(monkeyRef != null)
		{
			// Unlike the snake and falling trunk below, the monkey is detached to the scene root,
			// not to this column's grandparent.
			monkeyRef.transform.parent = null;
			monkeyRef.SetActive(false);
			monkeyRef = null;
		}
		
		//FallingTrunk
		if(fallingTrunk != null)
		{
			fallingTrunk.transform.parent = transform.parent.parent;
			fallingTrunk.SetActive(false);
			fallingTrunk = null;
		}
		
		//Snake
		if(snakeRef != null)
		{
			snakeRef.transform.parent = transform.parent.parent;
			snakeRef.SetActive(false);
			snakeRef = null;
		}
		
		TopTrunk.SetActive(true);
		BottomTrunk.SetActive(true);
		Bush.SetActive(true);
		
		ShouldHoldBird = false;
		HoldBirdTime = 0f;
		
		// Stopping coroutines before restoring positions means no movement step runs on top of the
		// restored layout.
		StopMoving();
		
		transform.position = StartPosition;
		TopTrunk.transform.position = TopTrunkPosition;
		BottomTrunk.transform.position = BottomTrunkPosition;
	}
	
	public bool IsOffScreen()
	{
		// True once the column is more than 8 units behind the bird.
		if (transform.position.x < Bird.xPosition - 8)
			return true;
		return false;
	}
	
	public void MoveTrunk(float xOffset)
	{
		transform.position = new Vector3(transform.position.x + xOffset, 
										 transform.position.y,
										 transform.position.z);		
	}
	
	/// <summary>
	/// The top pivot sits 4 above yPosition and the bottom 7.2 below it. For example, yPosition 2
	/// gives top 6, bottom -5.2 and middle 0.5.
	/// </summary>
	public void SetYPosition(float yPosition)
	{
		TopTrunk.transform.position = new Vector3(TopTrunk.transform.position.x, 
												  yPosition + 4,
												  TopTrunk.transform.position.z);
		BottomTrunk.transform.position = new Vector3(BottomTrunk.transform.position.x, 
													 yPosition - 7.2f,
													 BottomTrunk.transform.position.z);		

		middleYPosition = yPosition-1.5f;
	}
	
	private IEnumerator MoveUpDown()
	{
		// A random start delay of 0.01 to 0.5 s, so columns that start together do not bob in
		// sync.
		yield return new WaitForSeconds(Random.Range(0.01f,0.5f));
		
		while(IsMoving)
		{
			// Each half-cycle is 150 frames at 0.7 units/s. Distance depends on frame rate: at 60
			// fps this is 2.5 s and about 1.75 units.
			for(int i = 0;i < 150; i++)
			{
			  if (MoveTopTrunk)
				TopTrunk.transform.position = new Vector3(TopTrunk.transform.position.x, 
														  TopTrunk.transform.position.y + (MoveUpDownSpeed * Time.deltaTime),
														  TopTrunk.transform.position.z);
			  
			  if (MoveBottomTrunk)
				BottomTrunk.transform.position = new Vector3(BottomTrunk.transform.position.x, 
														 	 BottomTrunk.transform.position.y + (MoveUpDownSpeed * Time.deltaTime),
														 	 BottomTrunk.transform.position.z);
											
			  yield return null;
			}			
			
			for(int i = 0;i < 150; i++)
			{
			  if (MoveTopTrunk)
				TopTrunk.transform.position = new Vector3(TopTrunk.transform.position.x, 
														  TopTrunk.transform.position.y - (MoveUpDownSpeed * Time.deltaTime),
														  TopTrunk.transform.position.z);
			  
			  if (MoveBottomTrunk)
				BottomTrunk.transform.position = new Vector3(BottomTrunk.transform.position.x, 
														 	 BottomTrunk.transform.position.y - (MoveUpDownSpeed * Time.deltaTime),
														 	 BottomTrunk.transform.position.z);
											
			  yield return null;
			}	
		}
			
		yield return null;
	}
	
	/// <summary>
	/// The down flag uses layout 0 (top at 4) and moves upward until the top reaches 12. Otherwise
	/// it uses layout 8 (top at 12) and moves downward until the top reaches 4.
	/// </summary>
	public void MoveAllTheWay(float delay,bool down)
	{
		if (!IsMoving)
		{
			IsMoving = true;
			if(down)
			{
				//Block
				SetYPosition(0);
				// The delay argument is used as a distance: the sweep starts when the bird comes
				// within that many units of the column.
				StartCoroutine(StartLongMoveDown(delay,1));
			}
			else
			{
				//Egg
				SetYPosition(8);
				StartCoroutine(StartLongMoveDown(delay,-1));
			}
		}
	}
	
	IEnumerator StartLongMoveDown(float delay,int direction)
	{
		while(Bird.xPosition < transform.position.x-delay)
			yield return null;
			
		// The checks use absolute y, so they assume the top trunk stays at positive heights.
		// IsMoving stays true after the sweep, so later movement calls are ignored until
		// StopMoving or Reset.
		while((direction == -1 && Mathf.Abs(TopTrunk.transform.position.y) > 4)
		   || (direction == 1 && Mathf.Abs(TopTrunk.transform.position.y) < 12))
		{
			if (MoveTopTrunk)
			TopTrunk.transform.position = new Vector3(TopTrunk.transform.position.x, 
													  TopTrunk.transform.position.y + (MoveUpDownSpeed*1.5f * Time.deltaTime*direction),
													  TopTrunk.transform.position.z);
		  
			if (MoveBottomTrunk)
				BottomTrunk.transform.position = new Vector3(BottomTrunk.transform.position.x, 
														 	 BottomTrunk.transform.position.y + (MoveUpDownSpeed*1.5f * Time.deltaTime*direction),
														 	 BottomTrunk.transform.position.z);
											
			yield return null;
		}
			
			yield return null;
	}
	
	private IEnumerator FastMoveUpDown(bool upDown)
	{
		int direction = 1;
		// When upDown is true, the first phase moves down and the return moves up.
		if(upDown)
			direction = -1;
		
		while(IsMoving)
		{
			for(int i = 0;i < 150; i++)
			{
			  if (MoveTopTrunk)
				TopTrunk.transform.position = new Vector3(TopTrunk.transform.position.x, 
														  TopTrunk.transform.position.y + (MoveUpDownSpeed * Time.deltaTime*direction),
														  TopTrunk.transform.position.z);
			  
			  if (MoveBottomTrunk)
				BottomTrunk.transform.position = new Vector3(BottomTrunk.transform.position.x, 
														 	 BottomTrunk.transform.position.y + (MoveUpDownSpeed * Time.deltaTime*direction),
														 	 BottomTrunk.transform.position.z);
											
			  yield return null;
			}
			
			yield return new WaitForSeconds(0.5f);
			
			// The return is 30 frames at 5 times the speed. At a steady frame rate, 30 × 3.5 = 150
			// × 0.7 = 105 units per second of frame time, so the trunks end where they started.
			for(int i = 0;i < 30; i++)
			{
			  if (MoveTopTrunk)
				TopTrunk.transform.position = new Vector3(TopTrunk.transform.position.x, 
														  TopTrunk.transform.position.y - (MoveUpDownSpeed * 5 * Time.deltaTime*direction),
														  TopTrunk.transform.position.z);
			  
			  if (MoveBottomTrunk)
				BottomTrunk.transform.position = new Vector3(BottomTrunk.transform.position.x, 
														 	 BottomTrunk.transform.position.y - (MoveUpDownSpeed * 5 * Time.deltaTime*direction),
														 	 BottomTrunk.transform.position.z);
											
			  yield return null;
			}	
		}
			
		yield return null;
		
	}
}
