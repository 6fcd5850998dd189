/*
 * Handles a collectible or wall object in the level. When a Player-tagged collider on layer 10
 * enters, the object's own tag selects a branch. That branch updates GameManager counters, plays
 * bonusSound, usually adds a score, deactivates the object and starts a 2-second destroy
 * coroutine; tags with no branch do nothing. Objects placed at z exactly 0.0053 are renamed
 * MovingWall, and MoveWallNow slides them 0.4 units left and then destroys them.
 */
using UnityEngine;
using System.Collections;

public class ObjectControl : MonoBehaviour 
{
	private Transform present;
	/// <summary>
	/// Set by every collection branch; Update destroys the object when this is true and
	/// GameManager.gotHit is true during play.
	/// </summary>
	private bool bonusActivated = false;
	
	private bool isShown = true;
	
	public AudioClip bonusSound;
		
	/// <summary>
	/// Points passed to UpdateScore per tag: KeyDoor and KeyChest both use scoreKey, while Scepter,
	/// Mirror and Vase add none.
	/// </summary>
	private int scoreDiamond = 300;
	private int scoreAmulet = 2000;
	private int scoreKey = 150;
	private int scoreSandglass = 200;
	private int scoreScroll = 500;
	
	private void Awake ()
	{	
		// isShown is true here, so this activates the object and all its children; the collection
		// branches pass !isShown to hide them.
		gameObject.SetActiveRecursively(isShown);
		
		// Exact float comparison: only a z of precisely 0.0053f marks the object as a moving wall.
		if (transform.position.z == 0.0053f)
		{
			gameObject.name = "MovingWall";
		}
	}
	
	private void Start () 
	{
		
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
		
		if (bonusActivated == true)
		{
			if (GameManager.Instance.gotHit == true)
			{
				Destroy(gameObject);
			}
		}
		
		
	}
	
	private void FixedUpdate () 
	{
	
	}
	
	private void OnTriggerEnter (Collider triggered)
	{
		
		if (triggered.gameObject.layer == 10) // Player
		{	
			if (triggered.gameObject.tag == "Player")
			{
				if (gameObject.tag == "KeyDoor")
				{
					Debug.Log ("KeyDoor");
					
					// KeyDoor and KeyChest each add one to their own counter; every branch also
					// calls UpdateObjects.
					GameManager.Instance.UpdateKeyDoor(1);
								
					GameManager.Instance.UpdateObjects();
					
					StartCoroutine(WaitBeforeDestroyingObject());
					
					gameObject.SetActiveRecursively(!isShown);
					
					bonusActivated = true;
					
					MusicManager.Instance.StartFX(bonusSound);
					
					GameManager.Instance.UpdateScore(scoreKey);
				}
				else if (gameObject.tag == "KeyChest")
				{
					Debug.Log ("KeyChest");
					
					GameManager.Instance.UpdateKeyChest(1);
					GameManager.Instance.UpdateObjects();
					
					StartCoroutine(WaitBeforeDestroyingObject());
					
					gameObject.SetActiveRecursively(!isShown);
					
					bonusActivated = true;
					
					MusicManager.Instance.StartFX(bonusSound);
					GameManager.Instance.UpdateScore(scoreKey);
				}
				
				else if (gameObject.tag == "Diamond")
				{
					Debug.Log ("Diamond");
					
					GameManager.Instance.UpdateObjects();
					
					StartCoroutine(WaitBeforeDestroyingObject());
					
					gameObject.SetActiveRecursively(!isShown);
					
					bonusActivated = true;
					
					MusicManager.Instance.StartFX(bonusSound);
					
					GameManager.Instance.UpdateScore(scoreDiamond);
				}
				 
				else if (gameObject.tag == "Amulet")
				{
					Debug.Log ("Amulet");
					
					GameManager.Instance.UpdateObjects();
					
					StartCoroutine(WaitBeforeDestroyingObject());
					
					gameObject.SetActiveRecursively(!isShown);
					
					bonusActivated = true;
					
					MusicManager.Instance.StartFX(bonusSound);
					
					GameManager.Instance.UpdateScore(scoreAmulet);
				}
				
				else if (gameObject.tag == "Sandglass")
				{
					Debug.Log ("Sandclock");
					
					GameManager.Instance.UpdateObjects();
					
					StartCoroutine(WaitBeforeDestroyingObject());
					
					gameObject.SetActiveRecursively(!isShown);
					
					bonusActivated = true;
					
						// Sandglass alone plays its sound through StartFXSecond rather than
						// StartFX.
						MusicManager.Instance.StartFXSecond(bonusSound);
					
					GameManager.Instance.increaseTime = true;
					
					// When the timer is already at zero or below, timeRunOut is also cleared and
					// the countdown restarted; above zero only increaseTime is raised.
					if (GameManager.Instance.totalTime <= 0f)
					{
						GameManager.Instance.timeRunOut = false;
						GameManager.Instance.ReStartCountDown();
					}
					
					GameManager.Instance.UpdateScore(scoreSandglass);
				}
				
				else if (gameObject.tag == "Scroll")
				{
					Debug.Log ("Scroll");
					
					GameManager.Instance.UpdateObjects();
					
					StartCoroutine(WaitBeforeDestroyingObject());
					
					// The scroll adds one magic scroll through UpdateMagicScroll on top of its 500
					// points.
					GameManager.Instance.UpdateMagicScroll(1);
					
					gameObject.SetActiveRecursively(!isShown);
					
					bonusActivated = true;
					
					MusicManager.Instance.StartFX(bonusSound);
					GameManager.Instance.UpdateScore(scoreScroll);
				}
				
				else if (gameObject.tag == "Scepter")
				{
					Debug.Log ("Scepter");

					GameManager.Instance.UpdateObjects();
					
					StartCoroutine(WaitBeforeDestroyingObject());
					
					
					// Scepter, Mirror and Vase each call their own GameManager update and give no
					// score.
					GameManager.Instance.UpdateScepter();
					
					gameObject.SetActiveRecursively(!isShown);
					
					bonusActivated = true;
					
					MusicManager.Instance.StartFX(bonusSound);
				}
				
				else if (gameObject.tag == "Mirror")
				{
					Debug.Log ("Mirror");

					GameManager.Instance.UpdateObjects();
					
					StartCoroutine(WaitBeforeDestroyingObject());
					
					
					GameManager.Instance.UpdateMirror();
					
					gameObject.SetActiveRecursively(!isShown);
					
					bonusActivated = true;
					
					MusicManager.Instance.StartFX(bonusSound);
				}
				
				else if (gameObject.tag == "Vase")
				{
					Debug.Log ("Vase");

					GameManager.Instance.UpdateObjects();
					
					StartCoroutine(WaitBeforeDestroyingObject());
					
					
					GameManager.Instance.UpdateVase();
					
					gameObject.SetActiveRecursively(!isShown);
					
					bonusActivated = true;
					
					MusicManager.Instance.StartFX(bonusSound);
				}
				
			}
		}	
	}

	public void MoveWallNow()
	{
		// The target is 0.4 units left at the current y and z. At a speed of 0.27 units per
		// second, the move takes about 0.4 / 0.27 ≈ 1.48 s. oncompletetarget sends
		// WallAtDestination back to this object.
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x - 0.4f, transform.position.y, transform.position.z), "speed", 0.27f, "easetype", "linear", "oncomplete", "WallAtDestination", "oncompletetarget", gameObject));
	}

	private void WallAtDestination()
	{
		iTween.Stop(gameObject);
		Destroy(this.gameObject);
	}
	
	IEnumerator WaitBeforeDestroyingObject()
	{
			
		yield return new WaitForSeconds(2f); 
		
		Destroy(this.gameObject);
		
	}
}
