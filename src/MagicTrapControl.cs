/*
 * Lets the player place a single trap at their current spot and reset it, using flags read from
 * the GameManager singleton. During play, while no movement flag is set, the G key or the interact
 * button starts a coroutine that calls SetTrapNow 0.25 s later. SetTrapNow moves the trap to the
 * player's position and writes its x and y back to GameManager. A Knight-tagged collider on layer
 * 11 entering the trap, or the player pressing interact inside it without the magic crystal,
 * returns the trap to its starting position. magicTrapHasBeenSet clears only 0.5 s after that
 * reset, so the trap cannot be placed again before then.
 */
using System.Collections;
using UnityEngine;

public class MagicTrapControl : MonoBehaviour 
{
	private bool magicTrapHasBeenSet = false;
	private bool cannotSetTrap = false;
	public AudioClip trapFlameSound;
	
	/// <summary>
	/// Depth used when the trap is placed; Awake puts the resting trap at z 0.0059 instead.
	/// </summary>
	private float positionZ = 0.006f;
	private Vector3 playerPosition = Vector3.zero;
	private Vector3 trapStartingPosition = Vector3.zero;
	
	private void Awake ()
	{
		transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0.0059f);
		trapStartingPosition = transform.position;
		gameObject.name = "Trap";
	}
	
	private void Start ()
	{
		GameManager.Instance.cannotSetTrap = false;
	}

	private void Update () 
	{
		if (GameManager.Instance.gameMode == GameManager.GameMode.Paused)
		{
			return;
		}
		else if (GameManager.Instance.gameMode != GameManager.GameMode.Playing)
 		{
			return;
 		}
		
		if (GameManager.Instance.movingUp || GameManager.Instance.movingDown || GameManager.Instance.movingLeft || GameManager.Instance.movingRight)
		{
			return;
		}
		else if (Input.GetKeyDown(KeyCode.G) || GameManager.Instance.interactButton == true)
		{
			if (GameManager.Instance.gotHitStart)
			{
				return;	
			}
		
			// Consumes the button press so the next frame does not start another coroutine. Extra
			// G presses within the 0.25 s delay add only harmless calls, since SetTrapNow returns
			// once magicTrapHasBeenSet is true.
			GameManager.Instance.interactButton = false;
			StartCoroutine(TimeTillTrapIsSet());
			
			
		}
	}
		
	private void FixedUpdate () 
	{
	
	}

	private void OnTriggerEnter (Collider triggered)
	{
		if (triggered.gameObject.layer == 11)
		{
			if (triggered.gameObject.tag == "Knight")
			{
				MusicManager.Instance.StartFX(trapFlameSound);
				TrapHasBeenActivatedOrRecollected();
			}
		}
	}

	IEnumerator TimeTillTrapIsSet()
 	{
		yield return new WaitForSeconds(0.25f);
		SetTrapNow();
	}

	private void OnTriggerStay (Collider triggered)
	{
		if (GameManager.Instance.gameMode == GameManager.GameMode.Paused)
		{
			return;
		}
		else if (GameManager.Instance.gameMode != GameManager.GameMode.Playing)
 		{
			return;
 		}
		
		if (GameManager.Instance.movingUp || GameManager.Instance.movingDown || GameManager.Instance.movingLeft || GameManager.Instance.movingRight)
		{
			return;
		}
		
		if (triggered.gameObject.layer == 10)
		{
			if (triggered.gameObject.tag == "Player")
			{
				// This check reads GameManager.interactKeyDown rather than the G key that Update
				// polls.
				if (GameManager.Instance.interactKeyDown || GameManager.Instance.interactButton == true)
				{
					if (GameManager.Instance.gotHitStart)
					{
						return;	
					}
				
					GameManager.Instance.interactButton = false;
						
					if (GameManager.Instance.hasMagicCrystal == false)
					{
						if (magicTrapHasBeenSet == true)
						{
							TrapHasBeenActivatedOrRecollected();		
						}	
					}
					else
					{
						return;	
					}
				}
			}
		}
	}

	private void SetTrapNow ()
	{
		if (GameManager.Instance.cannotSetTrap)
		{
			return;	
		}
		
		if (GameManager.Instance.hasMagicCrystal || magicTrapHasBeenSet)
		{
			return;	
		}
		
		magicTrapHasBeenSet = true;
		
		transform.position = new Vector3(GameManager.Instance.playerCurrentPosition.x, GameManager.Instance.playerCurrentPosition.y, positionZ);
		GameManager.Instance.MagicTrapPosX = transform.position.x;
		GameManager.Instance.MagicTrapPosY = transform.position.y;
	}
		
	private void TrapHasBeenActivatedOrRecollected()
	{
		transform.position = trapStartingPosition;
		StartCoroutine(TimeTillReSetTrap());
	}

	IEnumerator TimeTillReSetTrap()
 	{
		yield return new WaitForSeconds(0.5f); 
		// Until this clears, SetTrapNow refuses to place the trap, so a trap that was just reset
		// stays at its start for half a second.
		magicTrapHasBeenSet = false;
	}
}
