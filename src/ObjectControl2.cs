/*
 * Drives one interactive level object, such as a door, chest, switch, trap door or magic crystal
 * spot, by swapping between a closed and an open child object and reporting each result to the
 * GameManager singleton. Awake renames some tags by the object's z position and rotates chests and
 * switches on listed levels, so every later check in this class reads the renamed tag. Crystal
 * spots track a collider tagged MagicCrystal through OnTriggerStay and OnTriggerExit, and Update
 * turns a spot open once GameManager marks it finished. Every other object opens only in
 * OnTriggerStay, while the game is Playing, the player stands still facing it and an interact
 * input is set; opening may spend a key or scroll and award score, whose text DeleteObjectsText
 * clears after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class ObjectControl2 : MonoBehaviour {

	/// <summary>
	/// The closed visual state. Awake dereferences both this and open before anything else, so both
	/// must be assigned in the Inspector; every opening path hides one and shows the other.
	/// </summary>
	public GameObject closed;
	/// <summary>
	/// The open visual state, the counterpart of closed; which of the two is visible at start
	/// depends on isShown.
	/// </summary>
	public GameObject open;
	/// <summary>
	/// Latches once the object has been used. OnTriggerStay returns at once while it is true, and
	/// OnTriggerEnter checks it for DoorTrap, so each instance opens at most once through these
	/// handlers; nothing in this class sets it back to false.
	/// </summary>
	private bool objectOpen = false;

	/// <summary>
	/// Latch for crystal spots only: Update sets it when it swaps the spot to its open state and
	/// then returns early on every later frame, so the GameManager flags are no longer polled.
	/// </summary>
	private bool setSpotCollider = false;

	/// <summary>
	/// Played through MusicManager when an object opens; lockedSound plays when a key or scroll is
	/// missing, and wallSound plays for a Switch.
	/// </summary>
	public AudioClip openSound;
	public AudioClip lockedSound;
	public AudioClip wallSound;

	/// <summary>
	/// Per-item score values that the chest tables multiply by item counts; for example 3 coins, 4
	/// diamonds and 2 amulets give 150 + 1200 + 4000 = 5350 points.
	/// </summary>
	private int scoreCoin = 50;
	private int scoreDiamond = 300;
	private int scoreAmulet = 2000;

	/// <summary>
	/// A 180 degree turn about the y axis. Awake assigns it to eulerAngles, which replaces any
	/// rotation set in the scene instead of adding to it, so applying it twice still leaves the
	/// same rotation.
	/// </summary>
	private Vector3 leftFlip = new Vector3(0f, 180f, 0f);

	/// <summary>
	/// With the default true, closed starts visible and open hidden; set to false, both states are
	/// inverted, so open starts visible and every opening path shows closed instead.
	/// </summary>
	public bool isShown = true;
	/// <summary>
	/// Starts true and goes false while the player faces the object. The not-facing branch of
	/// OnTriggerStay sets it true again and clears cannotSetTrap only on that transition, not on
	/// every physics step.
	/// </summary>
	private bool turnedAway = true;
	
	
	/// <summary>
	/// Awake runs before this object's Start and trigger callbacks, so the tags renamed here are
	/// the ones that Update, OnTriggerStay and OnTriggerExit compare against. GameManager.Instance
	/// must already be available at this point.
	/// </summary>
	void Awake () {
	
		// Sets the initial visual state from isShown; open and closed are always set to opposite
		// states.
		open.SetActiveRecursively(!isShown);
		closed.SetActiveRecursively(isShown);
		
		// A crystal spot finds its slot from its z coordinate: values 0.0053 to 0.0067 in steps of
		// 0.0001 map to slots 1 to 15. The comparisons use exact float equality, so the scene
		// value must match the literal exactly; any other z keeps the plain MagicCrystalSpot tag,
		// which no later branch tests.
		if(gameObject.tag == "MagicCrystalSpot"){
		
			// Example: a spot at (2.5, 1.0, 0.0055) fails the first two tests, stores 2.5 and 1.0
			// into magicCrystal3PosX and magicCrystal3PosY, and is retagged MagicCrystalSpot3.
			if(transform.position.z == 0.0053f){
				GameManager.Instance.magicCrystal1PosX = transform.position.x;
				GameManager.Instance.magicCrystal1PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot1";
			}else if(transform.position.z == 0.0054f){
				GameManager.Instance.magicCrystal2PosX = transform.position.x;
				GameManager.Instance.magicCrystal2PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot2";
			}else if(transform.position.z == 0.0055f){
				GameManager.Instance.magicCrystal3PosX = transform.position.x;
				GameManager.Instance.magicCrystal3PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot3";
			}else if(transform.position.z == 0.0056f){
				GameManager.Instance.magicCrystal4PosX = transform.position.x;
				GameManager.Instance.magicCrystal4PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot4";
			}else if(transform.position.z == 0.0057f){
				GameManager.Instance.magicCrystal5PosX = transform.position.x;
				GameManager.Instance.magicCrystal5PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot5";
			}else if(transform.position.z == 0.0058f){
				GameManager.Instance.magicCrystal6PosX = transform.position.x;
				GameManager.Instance.magicCrystal6PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot6";
			}else if(transform.position.z == 0.0059f){
				GameManager.Instance.magicCrystal7PosX = transform.position.x;
				GameManager.Instance.magicCrystal7PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot7";
			}else if(transform.position.z == 0.0060f){
				GameManager.Instance.magicCrystal8PosX = transform.position.x;
				GameManager.Instance.magicCrystal8PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot8";
			}else if(transform.position.z == 0.0061f){
				GameManager.Instance.magicCrystal9PosX = transform.position.x;
				GameManager.Instance.magicCrystal9PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot9";
			}else if(transform.position.z == 0.0062f){
				GameManager.Instance.magicCrystal10PosX = transform.position.x;
				GameManager.Instance.magicCrystal10PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot10";
			}else if(transform.position.z == 0.0063f){
				GameManager.Instance.magicCrystal11PosX = transform.position.x;
				GameManager.Instance.magicCrystal11PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot11";
			}else if(transform.position.z == 0.0064f){
				GameManager.Instance.magicCrystal12PosX = transform.position.x;
				GameManager.Instance.magicCrystal12PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot12";
			}else if(transform.position.z == 0.0065f){
				GameManager.Instance.magicCrystal13PosX = transform.position.x;
				GameManager.Instance.magicCrystal13PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot13";
			}else if(transform.position.z == 0.0066f){
				GameManager.Instance.magicCrystal14PosX = transform.position.x;
				GameManager.Instance.magicCrystal14PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot14";
			}else if(transform.position.z == 0.0067f){
				GameManager.Instance.magicCrystal15PosX = transform.position.x;
				GameManager.Instance.magicCrystal15PosY = transform.position.y;
				gameObject.tag = "MagicCrystalSpot15";
			}
		}else if(gameObject.tag == "Chest"){
			
			// This first level list rotates every object still tagged Chest, including one about
			// to become Chest2 or Chest3, because it runs before the z test. A Chest2 on level 9
			// is therefore turned by this check even though 9 is not in its own list.
			if(GameManager.Instance.currentLevel == 9 || GameManager.Instance.currentLevel == 17 || GameManager.Instance.currentLevel == 33 || GameManager.Instance.currentLevel == 35 || GameManager.Instance.currentLevel == 41){
				transform.eulerAngles = leftFlip;
			}
			
			// z 0.0053 renames to Chest2 and z 0.0054 to Chest3; any other z keeps the tag Chest.
			// The renamed tag selects which score table OnTriggerStay uses.
			if(transform.position.z == 0.0053f){
				gameObject.tag = "Chest2";
				
				// Second rotation list, for Chest2 only; since leftFlip is an absolute rotation, a
				// chest matched by both lists ends with the same rotation as one matched by
				// either.
				if(GameManager.Instance.currentLevel == 14 || GameManager.Instance.currentLevel == 20 || GameManager.Instance.currentLevel == 29 || GameManager.Instance.currentLevel == 34 || GameManager.Instance.currentLevel == 51){
					transform.eulerAngles = leftFlip;
				}
				
			}else if(transform.position.z == 0.0054f){
				gameObject.tag = "Chest3";
			}
		}else if(gameObject.tag == "ChestLocked"){
			
			// Locked chests follow the same pattern: one level list for every ChestLocked, then z
			// 0.0053 renames to ChestLocked2 and z 0.0054 to ChestLocked3, each with its own extra
			// list.
			if(GameManager.Instance.currentLevel == 32 || GameManager.Instance.currentLevel == 35 || GameManager.Instance.currentLevel == 36 || GameManager.Instance.currentLevel == 39 || GameManager.Instance.currentLevel == 43){
				transform.eulerAngles = leftFlip;
			}
			
			if(transform.position.z == 0.0053f){
				gameObject.tag = "ChestLocked2";
				
				if(GameManager.Instance.currentLevel == 43 || GameManager.Instance.currentLevel == 44 || GameManager.Instance.currentLevel == 46 || GameManager.Instance.currentLevel == 48 || GameManager.Instance.currentLevel == 51){
					transform.eulerAngles = leftFlip;
				}
				
			}else if(transform.position.z == 0.0054f){
				gameObject.tag = "ChestLocked3";
				
				// ChestLocked3 gets an extra rotation only on level 51.
				if(GameManager.Instance.currentLevel == 51){
					transform.eulerAngles = leftFlip;
				}
			}
			
		}else if(gameObject.tag == "Switch"){
			// A Switch is rotated on levels 27 and 42. Doors, DoorTrap and any other tag keep the
			// tag and rotation they have in the scene.
			if(GameManager.Instance.currentLevel == 27 || GameManager.Instance.currentLevel == 42){
				transform.eulerAngles = leftFlip;
			}
		}
		
	}

	/// <summary>
	/// Every instance of this class clears all fifteen spot-active flags, whatever its own tag, so
	/// the flags are cleared whenever any instance starts. OnTriggerStay sets them back to true
	/// while a crystal overlaps a spot.
	/// </summary>
	void Start () {
		GameManager.Instance.magicCrystal1SpotActive = false;
		GameManager.Instance.magicCrystal2SpotActive = false;
		GameManager.Instance.magicCrystal3SpotActive = false;
		GameManager.Instance.magicCrystal4SpotActive = false;
		GameManager.Instance.magicCrystal5SpotActive = false;
		GameManager.Instance.magicCrystal6SpotActive = false;
		GameManager.Instance.magicCrystal7SpotActive = false;
		GameManager.Instance.magicCrystal8SpotActive = false;
		GameManager.Instance.magicCrystal9SpotActive = false;
		GameManager.Instance.magicCrystal10SpotActive = false;
		GameManager.Instance.magicCrystal11SpotActive = false;
		GameManager.Instance.magicCrystal12SpotActive = false;
		GameManager.Instance.magicCrystal13SpotActive = false;
		GameManager.Instance.magicCrystal14SpotActive = false;
		GameManager.Instance.magicCrystal15SpotActive = false;
	}
	
	/// <summary>
	/// Polls GameManager each frame for this spot's slot. Only objects whose tag Awake turned into
	/// MagicCrystalSpot1 to 15 can match; for every other tag the chain falls through and nothing
	/// happens.
	/// </summary>
	void Update () {
	
		// Once a spot has been opened there is nothing left to do here.
		if(setSpotCollider){
			return;
		}
	
		// A spot opens when GameManager reports its slot finished and no crystal currently sits on
		// it. Example: magicCrystal1SpotFinished true with magicCrystal1SpotActive still true
		// keeps spot 1 closed until OnTriggerExit clears the active flag.
		if(gameObject.tag == "MagicCrystalSpot1" && GameManager.Instance.magicCrystal1SpotFinished == true && GameManager.Instance.magicCrystal1SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}else if(gameObject.tag == "MagicCrystalSpot2" && GameManager.Instance.magicCrystal2SpotFinished == true && GameManager.Instance.magicCrystal2SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}else if(gameObject.tag == "MagicCrystalSpot3" && GameManager.Instance.magicCrystal3SpotFinished == true && GameManager.Instance.magicCrystal3SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}else if(gameObject.tag == "MagicCrystalSpot4" && GameManager.Instance.magicCrystal4SpotFinished == true && GameManager.Instance.magicCrystal4SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}else if(gameObject.tag == "MagicCrystalSpot5" && GameManager.Instance.magicCrystal5SpotFinished == true && GameManager.Instance.magicCrystal5SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}else if(gameObject.tag == "MagicCrystalSpot6" && GameManager.Instance.magicCrystal6SpotFinished == true && GameManager.Instance.magicCrystal6SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}else if(gameObject.tag == "MagicCrystalSpot7" && GameManager.Instance.magicCrystal7SpotFinished == true && GameManager.Instance.magicCrystal7SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}else if(gameObject.tag == "MagicCrystalSpot8" && GameManager.Instance.magicCrystal8SpotFinished == true && GameManager.Instance.magicCrystal8SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}else if(gameObject.tag == "MagicCrystalSpot9" && GameManager.Instance.magicCrystal9SpotFinished == true && GameManager.Instance.magicCrystal9SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}else if(gameObject.tag == "MagicCrystalSpot10" && GameManager.Instance.magicCrystal10SpotFinished == true && GameManager.Instance.magicCrystal10SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}else if(gameObject.tag == "MagicCrystalSpot11" && GameManager.Instance.magicCrystal11SpotFinished == true && GameManager.Instance.magicCrystal11SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}else if(gameObject.tag == "MagicCrystalSpot12" && GameManager.Instance.magicCrystal12SpotFinished == true && GameManager.Instance.magicCrystal12SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}else if(gameObject.tag == "MagicCrystalSpot13" && GameManager.Instance.magicCrystal13SpotFinished == true && GameManager.Instance.magicCrystal13SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}else if(gameObject.tag == "MagicCrystalSpot14" && GameManager.Instance.magicCrystal14SpotFinished == true && GameManager.Instance.magicCrystal14SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}else if(gameObject.tag == "MagicCrystalSpot15" && GameManager.Instance.magicCrystal15SpotFinished == true && GameManager.Instance.magicCrystal15SpotActive == false){
			setSpotCollider = true;
			closed.SetActiveRecursively(!isShown);
			open.SetActiveRecursively(isShown);
		}
		
	}

	/// <summary>
	/// Handles the trap door, the only object that reacts on entry rather than on stay, so no
	/// facing check or interact input is needed.
	/// </summary>
	void OnTriggerEnter(Collider triggered){
		
		// Only a collider on layer 10 tagged Player counts; crystals and other objects entering
		// the trigger are ignored here.
		if(triggered.gameObject.layer == 10 && triggered.gameObject.tag == "Player"){
		
			// Checking objectOpen keeps the trap from firing twice, and setting it makes
			// OnTriggerStay return at once for this object afterwards.
			if(gameObject.tag == "DoorTrap" && objectOpen == false){
				Debug.Log("DoorTrap");
				objectOpen = true;
				
				// gotHitStart is shared GameManager state; while it is true, OnTriggerStay returns
				// before any interaction on every object of this class. Unlike the interactive
				// objects, the trap's collider is left enabled.
				GameManager.Instance.gotHitStart = true;
				
				closed.SetActiveRecursively(!isShown);
				open.SetActiveRecursively(isShown);
				
				GameManager.Instance.EnemyHit();
			}
			
		}
	}
	
	/// <summary>
	/// Called on each physics step while another collider overlaps this trigger. Guards run in a
	/// fixed order: open latch, game mode, hit state, then crystal tracking, then the player-only
	/// checks, so crystals register even when the later guards would reject a player.
	/// </summary>
	void OnTriggerStay(Collider triggered){
		
		if(objectOpen){
			return;
		}
		
		// Only the Playing mode gets past this line; Paused and every other mode return.
		if(GameManager.Instance.gameMode == GameManager.GameMode.Paused || GameManager.Instance.gameMode != GameManager.GameMode.Playing){
			return;
		}
		
		if(GameManager.Instance.gotHitStart){
			return;
		}
		
		// A crystal on layer 10 marks the matching spot active. This branch does not return, so
		// the call carries on; with the crystal as triggered, it then fails the Player test
		// further down and does nothing more.
		if(triggered.gameObject.tag == "MagicCrystal" && triggered.gameObject.layer == 10){
		
			if(gameObject.tag == "MagicCrystalSpot1"){
				
				// The inner test only avoids rewriting a flag that is already true; the flag stays
				// true until OnTriggerExit or Start clears it.
				if(GameManager.Instance.magicCrystal1SpotActive == false){
					Debug.Log("MagicCrystalSpot1");
					GameManager.Instance.magicCrystal1SpotActive = true;
				}
				
			}else if(gameObject.tag == "MagicCrystalSpot2"){
				
				if(GameManager.Instance.magicCrystal2SpotActive == false){
					GameManager.Instance.magicCrystal2SpotActive = true;
				}
				
			}else if(gameObject.tag == "MagicCrystalSpot3"){
				
				if(GameManager.Instance.magicCrystal3SpotActive == false){
					GameManager.Instance.magicCrystal3SpotActive = true;
				}
				
			}else if(gameObject.tag == "MagicCrystalSpot4"){
				
				if(GameManager.Instance.magicCrystal4SpotActive == false){
					GameManager.Instance.magicCrystal4SpotActive = true;
				}
				
			}else if(gameObject.tag == "MagicCrystalSpot5"){
				
				if(GameManager.Instance.magicCrystal5SpotActive == false){
					GameManager.Instance.magicCrystal5SpotActive = true;
				}
				
			}else if(gameObject.tag == "MagicCrystalSpot6"){
				
				if(GameManager.Instance.magicCrystal6SpotActive == false){
					GameManager.Instance.magicCrystal6SpotActive = true;
				}
				
			}else if(gameObject.tag == "MagicCrystalSpot7"){
				
				if(GameManager.Instance.magicCrystal7SpotActive == false){
					GameManager.Instance.magicCrystal7SpotActive = true;
				}
				
			}else if(gameObject.tag == "MagicCrystalSpot8"){
				
				if(GameManager.Instance.magicCrystal8SpotActive == false){
					GameManager.Instance.magicCrystal8SpotActive = true;
				}
				
			}else if(gameObject.tag == "MagicCrystalSpot9"){
				
				if(GameManager.Instance.magicCrystal9SpotActive == false){
					GameManager.Instance.magicCrystal9SpotActive = true;
				}
				
			}else if(gameObject.tag == "MagicCrystalSpot10"){
				
				if(GameManager.Instance.magicCrystal10SpotActive == false){
					GameManager.Instance.magicCrystal10SpotActive = true;
				}
				
			}else if(gameObject.tag == "MagicCrystalSpot11"){
				
				if(GameManager.Instance.magicCrystal11SpotActive == false){
					GameManager.Instance.magicCrystal11SpotActive = true;
				}
				
			}else if(gameObject.tag == "MagicCrystalSpot12"){
				
				if(GameManager.Instance.magicCrystal12SpotActive == false){
					GameManager.Instance.magicCrystal12SpotActive = true;
				}
				
			}else if(gameObject.tag == "MagicCrystalSpot13"){
				
				if(GameManager.Instance.magicCrystal13SpotActive == false){
					GameManager.Instance.magicCrystal13SpotActive = true;
				}
				
			}else if(gameObject.tag == "MagicCrystalSpot14"){
				
				if(GameManager.Instance.magicCrystal14SpotActive == false){
					GameManager.Instance.magicCrystal14SpotActive = true;
				}
				
			}else if(gameObject.tag == "MagicCrystalSpot15"){
				
				if(GameManager.Instance.magicCrystal15SpotActive == false){
					GameManager.Instance.magicCrystal15SpotActive = true;
				}
				
			}
			
			
		}
		
		
		
		// The player must be standing still; any of the four movement flags ends the call before
		// the facing check, leaving cannotSetTrap and turnedAway as they were.
		if(GameManager.Instance.movingUp || GameManager.Instance.movingDown || GameManager.Instance.movingLeft || GameManager.Instance.movingRight){
			return;
		}
		
		// While the player carries a crystal, neither the interact branches nor the turn-away
		// branch below run.
		if(GameManager.Instance.hasMagicCrystal){
			return;
		}
		
		// Interaction waits until GameManager reports rePositionedWall as true.
		if(!GameManager.Instance.rePositionedWall){
			return;
		}
		
		if(triggered.gameObject.layer == 10 && triggered.gameObject.tag == "Player"){
			
			// Crystal spots never react to the player; returning here leaves cannotSetTrap and
			// turnedAway untouched for spots.
			if(gameObject.tag == "MagicCrystalSpot1" || gameObject.tag == "MagicCrystalSpot2" || gameObject.tag == "MagicCrystalSpot3" || gameObject.tag == "MagicCrystalSpot4" || gameObject.tag == "MagicCrystalSpot5" || gameObject.tag == "MagicCrystalSpot6" || gameObject.tag == "MagicCrystalSpot7" || gameObject.tag == "MagicCrystalSpot8" || gameObject.tag == "MagicCrystalSpot9" || gameObject.tag == "MagicCrystalSpot10" || gameObject.tag == "MagicCrystalSpot11" || gameObject.tag == "MagicCrystalSpot12" || gameObject.tag == "MagicCrystalSpot13" || gameObject.tag == "MagicCrystalSpot14" || gameObject.tag == "MagicCrystalSpot15"){
		
				return;
				
			}
			
			
			// The player must face the object and be lined up with it within 0.2 units on the
			// other axis. Example: facingLeft with the player at (1.0, 0.1) and the object at
			// (0.5, 0.0) passes, since 1.0 > 0.5 and 0.1 lies between -0.2 and 0.2; the same
			// player at y 0.3 fails and takes the else branch.
			if((GameManager.Instance.facingLeft && (GameManager.Instance.playerCurrentPosition.x > transform.position.x && (GameManager.Instance.playerCurrentPosition.y < transform.position.y + 0.2f && GameManager.Instance.playerCurrentPosition.y > transform.position.y - 0.2f))) || (GameManager.Instance.facingRight && (GameManager.Instance.playerCurrentPosition.x < transform.position.x && (GameManager.Instance.playerCurrentPosition.y < transform.position.y + 0.2f && GameManager.Instance.playerCurrentPosition.y > transform.position.y - 0.2f))) || (GameManager.Instance.facingDown && (GameManager.Instance.playerCurrentPosition.y > transform.position.y && (GameManager.Instance.playerCurrentPosition.x < transform.position.x + 0.2f && GameManager.Instance.playerCurrentPosition.x > transform.position.x - 0.2f))) || (GameManager.Instance.facingUp && GameManager.Instance.playerCurrentPosition.y < transform.position.y && GameManager.Instance.playerCurrentPosition.x < transform.position.x + 0.2f && GameManager.Instance.playerCurrentPosition.x > transform.position.x - 0.2f) ){
				
				// While the player faces an object, GameManager is told traps cannot be set; the
				// opening paths, the turn-away branch and OnTriggerExit clear it again.
				if(GameManager.Instance.cannotSetTrap == false){
					GameManager.Instance.cannotSetTrap = true;
				}
				
				// Recording that the player faces the object lets the else branch clear
				// cannotSetTrap exactly once when the player turns away.
				if(turnedAway){
					turnedAway = false;
				}
				
				// A plain door needs no item. Each branch below acts only while interactKeyDown or
				// interactButton is set, so standing in front of an object does nothing on its
				// own.
				if(gameObject.tag == "Door"){
					
					if(GameManager.Instance.interactKeyDown || GameManager.Instance.interactButton){
						if(GameManager.Instance.gotHitStart){
							return;
						}
					
						// objectOpen is set before the sound, visuals and collider change, so any
						// later physics step returns at the first guard.
						objectOpen = true;
						
						// Clearing interactButton uses up the on-screen button press so it cannot
						// open another object on a later step; interactKeyDown is not cleared
						// here.
						GameManager.Instance.interactButton = false;

						// Doors play openSound through StartFXSecond; every other branch in this
						// class uses StartFX.
						MusicManager.Instance.StartFXSecond(openSound);
						
						closed.SetActiveRecursively(!isShown);
						open.SetActiveRecursively(isShown);
						
						// Disabling the collider stops further trigger callbacks from this object,
						// which is why cannotSetTrap is cleared here directly instead of waiting
						// for the turn-away branch or OnTriggerExit.
						collider.enabled = false;
						GameManager.Instance.cannotSetTrap = false;
					}
					
				}else if(gameObject.tag == "DoorLocked"){
				
					if(GameManager.Instance.interactKeyDown || GameManager.Instance.interactButton){
						
						if(GameManager.Instance.gotHitStart){
							return;
						}
						
						// A locked door needs at least one door key and spends one through
						// UpdateKeyDoor(-1). Without a key only lockedSound plays and nothing is
						// latched, so a later press can try again.
						if(GameManager.Instance.hasKeyDoor > 0){
							objectOpen = true;
							
							GameManager.Instance.interactButton = false;
							
							MusicManager.Instance.StartFX(openSound);
							GameManager.Instance.UpdateKeyDoor(-1);
							
							closed.SetActiveRecursively(!isShown);
							open.SetActiveRecursively(isShown);
							
							collider.enabled = false;
							GameManager.Instance.cannotSetTrap = false;
						}else{
							MusicManager.Instance.StartFX(lockedSound);
						}
					}
					
				}else if(gameObject.tag == "DoorMagic"){
				
					if(GameManager.Instance.interactKeyDown || GameManager.Instance.interactButton){
						
						if(GameManager.Instance.gotHitStart){
							return;
						}
						
						// A magic door spends one magic scroll, then calls UpdateScrolls; as with
						// keys, no scroll means only lockedSound plays.
						if(GameManager.Instance.hasMagicScroll > 0){
							objectOpen = true;
							
							GameManager.Instance.interactButton = false;
							
							MusicManager.Instance.StartFX(openSound);
							GameManager.Instance.UpdateMagicScroll(-1);
							GameManager.Instance.UpdateScrolls();
							
							closed.SetActiveRecursively(!isShown);
							open.SetActiveRecursively(isShown);
							
							collider.enabled = false;
							GameManager.Instance.cannotSetTrap = false;
						}else{
							MusicManager.Instance.StartFX(lockedSound);
						}
					}
					
				}else if(gameObject.tag == "ChestLocked"){
					
					// A locked chest spends one chest key and calls UpdateObjects before choosing
					// a score by level. On a level not listed below the key is still spent, the
					// chest still opens, and no score or text is given, though DeleteObjectsText
					// still runs.
					if(GameManager.Instance.interactKeyDown || GameManager.Instance.interactButton){
						
						if(GameManager.Instance.gotHitStart){
							return;
						}
						
						if(GameManager.Instance.hasKeyChest > 0){
							objectOpen = true;
							
							GameManager.Instance.interactButton = false;
							
							MusicManager.Instance.StartFX(openSound);
							GameManager.Instance.UpdateKeyChest(-1);
							GameManager.Instance.UpdateObjects();
							
							closed.SetActiveRecursively(!isShown);
							open.SetActiveRecursively(isShown);
							
							collider.enabled = false;
							GameManager.Instance.cannotSetTrap = false;
							
							// Example: on level 51 the award is 50 * 3 + 300 * 4 + 2000 * 2 = 150
							// + 1200 + 4000 = 5350 points.
							if(GameManager.Instance.currentLevel == 51){
								GameManager.Instance.UpdateScore(scoreCoin * 3 + scoreDiamond * 4 + scoreAmulet * 2);
								// The coin figure in the text is the coin score, not the count
								// (150 for 3 coins), while diamonds and amulets are shown as
								// counts.
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 3+" coins,\n" + 4 + " diamonds,\nand "+ 2 +" amulets");
							}else if(GameManager.Instance.currentLevel == 50){
								GameManager.Instance.UpdateScore(scoreCoin * 5 + scoreDiamond * 4 + scoreAmulet);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 5+" coins,\n" + 4 + " diamonds,\nand "+ 1 +" amulet");
							}else if(GameManager.Instance.currentLevel == 49){
								GameManager.Instance.UpdateScore(scoreCoin * 16 + scoreDiamond * 3 + scoreAmulet * 2);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 16+" coins,\n" + 3 + " diamonds,\nand "+ 2 +" amulets");
							}else if(GameManager.Instance.currentLevel == 48){
								GameManager.Instance.UpdateScore(scoreCoin * 17 + scoreDiamond * 2 + scoreAmulet);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 17+" coins,\n" + 2 + " diamonds,\nand "+ 1 +" amulet");
							}else if(GameManager.Instance.currentLevel == 47){
								GameManager.Instance.UpdateScore(scoreCoin * 19 + scoreDiamond * 3 + scoreAmulet);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 19+" coins,\n" + 3 + " diamonds,\nand "+ 1 +" amulet");
							}else if(GameManager.Instance.currentLevel == 46){
								GameManager.Instance.UpdateScore(scoreCoin * 6 + scoreDiamond * 5 + scoreAmulet * 2);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 6+" coins,\n" + 5 + " diamonds,\nand "+ 2 +" amulets");
							}else if(GameManager.Instance.currentLevel == 45){
								GameManager.Instance.UpdateScore(scoreCoin * 5 + scoreDiamond * 4 + scoreAmulet * 2);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 5+" coins,\n" + 4 + " diamonds,\nand "+ 2 +" amulets");
							}else if(GameManager.Instance.currentLevel == 44){
								GameManager.Instance.UpdateScore(scoreCoin * 10 + scoreDiamond * 1 + scoreAmulet);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 10+" coins,\n" + 1 + " diamond,\nand "+ 1 +" amulet");
							}else if(GameManager.Instance.currentLevel == 43){
								GameManager.Instance.UpdateScore(scoreCoin * 7 + scoreDiamond * 2);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 7+" coins\nand " + 2 + " diamonds");
							}else if(GameManager.Instance.currentLevel == 42){
								GameManager.Instance.UpdateScore(scoreCoin * 14 + scoreDiamond * 3 + scoreAmulet);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 14+" coins,\n" + 3 + " diamonds,\nand "+ 1 +" amulet");
							}else if(GameManager.Instance.currentLevel == 41){
								GameManager.Instance.UpdateScore(scoreCoin * 20 + scoreDiamond * 5);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 20+" coins\nand " + 5 + " diamonds");
							}else if(GameManager.Instance.currentLevel == 40){
								GameManager.Instance.UpdateScore(scoreCoin * 16 + scoreDiamond * 2);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 16+" coins\nand " + 2 + " diamonds");
							}else if(GameManager.Instance.currentLevel == 39){
								GameManager.Instance.UpdateScore(scoreCoin * 18 + scoreDiamond * 2 + scoreAmulet);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 18+" coins,\n" + 2 + " diamonds,\nand "+ 1 +" amulet");
							}else if(GameManager.Instance.currentLevel == 37){
								GameManager.Instance.UpdateScore(scoreCoin * 20 + scoreDiamond * 4);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 20+" coins\nand " + 4 + " diamonds");
							}else if(GameManager.Instance.currentLevel == 36){
								GameManager.Instance.UpdateScore(scoreCoin * 9 + scoreDiamond + scoreAmulet);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 9+" coins,\n" + 1 + " diamond,\nand "+ 1 +" amulet");
							}else if(GameManager.Instance.currentLevel == 35){
								GameManager.Instance.UpdateScore(scoreCoin * 13 + scoreDiamond * 3);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 13+" coins\nand " + 3 + " diamonds");
							}else if(GameManager.Instance.currentLevel == 32){
								GameManager.Instance.UpdateScore(scoreCoin * 19 + scoreDiamond * 5);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 19+" coins\nand " + 5 + " diamonds");
							}else if(GameManager.Instance.currentLevel == 30){
								GameManager.Instance.UpdateScore(scoreCoin * 17 + scoreDiamond * 2);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 17+" coins\nand " + 2 + " diamonds");
							}else if(GameManager.Instance.currentLevel == 27){
								GameManager.Instance.UpdateScore(scoreCoin * 11 + scoreDiamond * 4);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 11+" coins\nand " + 4 + " diamonds");
							}else if(GameManager.Instance.currentLevel == 25){
								GameManager.Instance.UpdateScore(scoreCoin * 5 + scoreDiamond * 2 + scoreAmulet);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 5+" coins,\n" + 2 + " diamonds,\nand "+ 1 +" amulet");
							}else if(GameManager.Instance.currentLevel == 22){
								GameManager.Instance.UpdateScore(scoreCoin * 2 + scoreDiamond * 3);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 2+" coins\nand " + 3 + " diamonds");
							}else if(GameManager.Instance.currentLevel == 21){
								GameManager.Instance.UpdateScore(scoreCoin * 12 + scoreDiamond * 2);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 12+" coins\nand " + 2 + " diamonds");
							}else if(GameManager.Instance.currentLevel == 17){
								GameManager.Instance.UpdateScore(scoreCoin * 15 + scoreDiamond * 1);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 15+" coins\nand " + 1 + " diamond");
							}else if(GameManager.Instance.currentLevel == 15){
								GameManager.Instance.UpdateScore(scoreCoin * 7 + scoreDiamond * 2);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 7+" coins\nand " + 2 + " diamonds");
							}
							
							// Starts the timer that clears the reward text after 1.5 seconds; the
							// string must match the coroutine method name exactly, since Unity
							// looks the method up by name.
							StartCoroutine("DeleteObjectsText");
							
						}else{
							MusicManager.Instance.StartFX(lockedSound);
						}
					}
					
				}else if(gameObject.tag == "ChestLocked2"){
					
					if(GameManager.Instance.interactKeyDown || GameManager.Instance.interactButton){
						
						if(GameManager.Instance.gotHitStart){
							return;
						}
						
						// ChestLocked2 follows the same steps with its own table. Example: level
						// 43 gives 50 * 1 + 300 * 4 + 2000 = 3250 points and shows "+50 coins"
						// with 4 diamonds and 1 amulet.
						if(GameManager.Instance.hasKeyChest > 0){
							objectOpen = true;
							
							GameManager.Instance.interactButton = false;
							
							MusicManager.Instance.StartFX(openSound);
							GameManager.Instance.UpdateKeyChest(-1);
							GameManager.Instance.UpdateObjects();
							
							closed.SetActiveRecursively(!isShown);
							open.SetActiveRecursively(isShown);
							
							collider.enabled = false;
							GameManager.Instance.cannotSetTrap = false;
							
							if(GameManager.Instance.currentLevel == 51){
								GameManager.Instance.UpdateScore(scoreCoin * 13 + scoreDiamond * 4 + scoreAmulet * 3);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 13+" coins,\n" + 4 + " diamonds,\nand "+ 3 +" amulets");
							}else if(GameManager.Instance.currentLevel == 50){
								GameManager.Instance.UpdateScore(scoreCoin * 19 + scoreDiamond * 3 + scoreAmulet * 2);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 19+" coins,\n" + 3 + " diamonds,\nand "+ 2 +" amulets");
							}else if(GameManager.Instance.currentLevel == 49){
								GameManager.Instance.UpdateScore(scoreCoin * 8 + scoreDiamond * 3 + scoreAmulet * 3);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 8+" coins,\n" + 3 + " diamonds,\nand "+ 3 +" amulets");
							}else if(GameManager.Instance.currentLevel == 48){
								GameManager.Instance.UpdateScore(scoreCoin * 15 + scoreDiamond * 1 + scoreAmulet * 2);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 15+" coins,\n" + 1 + " diamond,\nand "+ 2 +" amulets");
							}else if(GameManager.Instance.currentLevel == 46){
								GameManager.Instance.UpdateScore(scoreCoin * 17 + scoreDiamond * 2 + scoreAmulet);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 17+" coins,\n" + 2 + " diamonds,\nand "+ 1 +" amulet");
							}else if(GameManager.Instance.currentLevel == 44){
								GameManager.Instance.UpdateScore(scoreCoin * 11 + scoreDiamond * 1 + scoreAmulet * 2);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 11+" coins,\n" + 1 + " diamond,\nand "+ 2 +" amulets");
							}else if(GameManager.Instance.currentLevel == 43){
								GameManager.Instance.UpdateScore(scoreCoin * 1 + scoreDiamond * 4 + scoreAmulet);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 1+" coins,\n" + 4 + " diamonds,\nand "+ 1 +" amulet");
							}else if(GameManager.Instance.currentLevel == 40){
								GameManager.Instance.UpdateScore(scoreCoin * 2 + scoreDiamond * 4);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 2+" coins\nand " + 4 + " diamonds");
							}
							
							StartCoroutine("DeleteObjectsText");
							
						}else{
							MusicManager.Instance.StartFX(lockedSound);
						}
					}
					
				}else if(gameObject.tag == "ChestLocked3"){
					
					if(GameManager.Instance.interactKeyDown || GameManager.Instance.interactButton){
					
						if(GameManager.Instance.gotHitStart){
							return;
						}
					
						// ChestLocked3 only has rewards on levels 50 and 51. Example: level 51
						// gives 50 * 20 + 300 * 5 + 2000 * 3 = 1000 + 1500 + 6000 = 8500 points.
						if(GameManager.Instance.hasKeyChest > 0){
							objectOpen = true;
							
							GameManager.Instance.interactButton = false;
							
							MusicManager.Instance.StartFX(openSound);
							GameManager.Instance.UpdateKeyChest(-1);
							GameManager.Instance.UpdateObjects();
							
							closed.SetActiveRecursively(!isShown);
							open.SetActiveRecursively(isShown);
							
							collider.enabled = false;
							GameManager.Instance.cannotSetTrap = false;
							
							if(GameManager.Instance.currentLevel == 51){
								GameManager.Instance.UpdateScore(scoreCoin * 20 + scoreDiamond * 5 + scoreAmulet * 3);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 20+" coins,\n" + 5 + " diamonds,\nand "+ 3 +" amulets");
							}else if(GameManager.Instance.currentLevel == 50){
								GameManager.Instance.UpdateScore(scoreCoin * 12 + scoreDiamond * 4 + scoreAmulet * 2);
								GameManager.Instance.ShowObjects("+"+ scoreCoin * 12+" coins,\n" + 4 + " diamonds,\nand "+ 2 +" amulets");
							}
							
							StartCoroutine("DeleteObjectsText");
							
						}else{
							MusicManager.Instance.StartFX(lockedSound);
						}
					}
					
				}else if(gameObject.tag == "Switch"){
					
					// A switch needs no item and gives no score; it plays wallSound, swaps its
					// visuals and calls GameManager.ActivateWall. The log line runs before the
					// gotHitStart check, so it appears even when that check returns.
					if(GameManager.Instance.interactKeyDown || GameManager.Instance.interactButton){
					
						Debug.Log("Switch");
						
						if(GameManager.Instance.gotHitStart){
							return;
						}
						
						objectOpen = true;
						
						GameManager.Instance.interactButton = false;
						
						MusicManager.Instance.StartFX(wallSound);
						
						closed.SetActiveRecursively(!isShown);
						open.SetActiveRecursively(isShown);
						
						collider.enabled = false;
						
						// ActivateWall is called after the collider is disabled and before
						// cannotSetTrap is cleared.
						GameManager.Instance.ActivateWall();
						GameManager.Instance.cannotSetTrap = false;
					}
					
						
				}else if(gameObject.tag == "Chest"){
					
					// An unlocked chest needs no key and calls UpdateObjects. It disables its
					// collider like the other branches but clears cannotSetTrap only after
					// starting the text coroutine.
					if(GameManager.Instance.interactKeyDown || GameManager.Instance.interactButton){
						
						Debug.Log("Chest");
						
						if(GameManager.Instance.gotHitStart){
							return;
						}
						
						objectOpen = true;
						
						GameManager.Instance.interactButton = false;
						
						MusicManager.Instance.StartFX(openSound);
						GameManager.Instance.UpdateObjects();
						
						closed.SetActiveRecursively(!isShown);
						open.SetActiveRecursively(isShown);
						
						collider.enabled = false;
						
						// Entries that multiply scoreDiamond by 0 add nothing for diamonds and
						// show coins only. Example: level 29 gives 50 * 8 = 400 points and shows
						// "+400 coins".
						if(GameManager.Instance.currentLevel == 51){
							GameManager.Instance.UpdateScore(scoreCoin * 10 + scoreDiamond * 3);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 10+" coins\nand " + 3 + " diamonds");
							
						}else if(GameManager.Instance.currentLevel == 50){
							GameManager.Instance.UpdateScore(scoreCoin * 9 + scoreDiamond * 2);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 9+" coins\nand " + 2 + " diamonds");
						
						}else if(GameManager.Instance.currentLevel == 49){
							GameManager.Instance.UpdateScore(scoreCoin * 7 + scoreDiamond * 3);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 7+" coins\nand " + 3 + " diamonds");
						
						}else if(GameManager.Instance.currentLevel == 48){
							GameManager.Instance.UpdateScore(scoreCoin * 10 + scoreDiamond * 2);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 10+" coins\nand " + 2 + " diamonds");
						
						}else if(GameManager.Instance.currentLevel == 47){
							GameManager.Instance.UpdateScore(scoreCoin * 4 + scoreDiamond * 2);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 4+" coins\nand " + 2 + " diamonds");
							
						}else if(GameManager.Instance.currentLevel == 45){
							GameManager.Instance.UpdateScore(scoreCoin * 9 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 9+" coins\nand " + 1 + " diamond");
							
						}else if(GameManager.Instance.currentLevel == 44){
							GameManager.Instance.UpdateScore(scoreCoin * 3 + scoreDiamond * 2);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 3+" coins\nand " + 2 + " diamonds");
							
						}else if(GameManager.Instance.currentLevel == 41){
							GameManager.Instance.UpdateScore(scoreCoin * 10 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 10+" coins\nand " + 1 + " diamond");
							
						}else if(GameManager.Instance.currentLevel == 39){
							GameManager.Instance.UpdateScore(scoreCoin * 5 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 5+" coins\nand " + 1 + " diamond");
						
						}else if(GameManager.Instance.currentLevel == 38){
							GameManager.Instance.UpdateScore(scoreCoin * 6 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 6+" coins\nand " + 1 + " diamond");
							
						}else if(GameManager.Instance.currentLevel == 36){
							GameManager.Instance.UpdateScore(scoreCoin * 4 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 4+" coins\nand " + 1 + " diamond");
							
						}else if(GameManager.Instance.currentLevel == 35){
							GameManager.Instance.UpdateScore(scoreCoin * 7 + scoreDiamond * 2);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 7+" coins\nand " + 2 + " diamonds");
						
						}else if(GameManager.Instance.currentLevel == 34){
							GameManager.Instance.UpdateScore(scoreCoin * 1 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 1+" coins\nand " + 1 + " diamond");
						
						}else if(GameManager.Instance.currentLevel == 33){
							GameManager.Instance.UpdateScore(scoreCoin * 2 + scoreDiamond * 2);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 2+" coins\nand " + 2 + " diamonds");
							
						}else if(GameManager.Instance.currentLevel == 31){
							GameManager.Instance.UpdateScore(scoreCoin * 7 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 7+" coins\nand " + 1 + " diamond");
							
						}else if(GameManager.Instance.currentLevel == 30){
							GameManager.Instance.UpdateScore(scoreCoin * 7 + scoreDiamond * 2);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 7+" coins\nand " + 2 + " diamonds");
							
						}else if(GameManager.Instance.currentLevel == 29){
							GameManager.Instance.UpdateScore(scoreCoin * 8 + scoreDiamond * 0);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 8+" coins");
							
						}else if(GameManager.Instance.currentLevel == 26){
							GameManager.Instance.UpdateScore(scoreCoin * 7 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 7+" coins\nand " + 1 + " diamond");
							
						}else if(GameManager.Instance.currentLevel == 25){
							GameManager.Instance.UpdateScore(scoreCoin * 5 + scoreDiamond * 0);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 5+" coins");
						
						}else if(GameManager.Instance.currentLevel == 23){
							GameManager.Instance.UpdateScore(scoreCoin * 6 + scoreDiamond * 0);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 6+" coins");
						
						}else if(GameManager.Instance.currentLevel == 20){
							GameManager.Instance.UpdateScore(scoreCoin * 5 + scoreDiamond * 0);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 5+" coins");
						
						}else if(GameManager.Instance.currentLevel == 17){
							GameManager.Instance.UpdateScore(scoreCoin * 1 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 1+" coins\nand " + 1 + " diamond");
							
						}else if(GameManager.Instance.currentLevel == 14){
							GameManager.Instance.UpdateScore(scoreCoin * 5 + scoreDiamond * 0);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 5+" coins");
							
						}else if(GameManager.Instance.currentLevel == 12){
							GameManager.Instance.UpdateScore(scoreCoin * 2 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 2+" coins\nand " + 1 + " diamond");
							
						}else if(GameManager.Instance.currentLevel == 10){
							GameManager.Instance.UpdateScore(scoreCoin * 1 + scoreDiamond * 0);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 1+" coins");
							
						}else if(GameManager.Instance.currentLevel == 9){
							GameManager.Instance.UpdateScore(scoreCoin * 3 + scoreDiamond * 0);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 3+" coins");
						
						}else if(GameManager.Instance.currentLevel == 7){
							GameManager.Instance.UpdateScore(scoreCoin * 1 + scoreDiamond * 0);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 1+" coins");
						}
						
						StartCoroutine("DeleteObjectsText");
						GameManager.Instance.cannotSetTrap = false;
					}
					
					
				}else if(gameObject.tag == "Chest2"){
					
					// Chest2 uses its own table. Example: level 51 gives 50 * 6 + 300 + 2000 =
					// 2600 points; level 38 gives 450 points and shows "+450 coins".
					if(GameManager.Instance.interactKeyDown || GameManager.Instance.interactButton){
						
						Debug.Log("Chest");
						
						if(GameManager.Instance.gotHitStart){
							return;
						}
						
						objectOpen = true;
						
						GameManager.Instance.interactButton = false;
						
						MusicManager.Instance.StartFX(openSound);
						GameManager.Instance.UpdateObjects();
						
						closed.SetActiveRecursively(!isShown);
						open.SetActiveRecursively(isShown);
						
						collider.enabled = false;
						
						if(GameManager.Instance.currentLevel == 51){
							GameManager.Instance.UpdateScore(scoreCoin * 6 + scoreDiamond * 1 + scoreAmulet * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 6+" coins,\n" + 1 + " diamond,\nand "+ 1 +" amulet");
							
						}else if(GameManager.Instance.currentLevel == 39){
							GameManager.Instance.UpdateScore(scoreCoin * 9 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 9+" coins\nand " + 1 + " diamond");
							
						}else if(GameManager.Instance.currentLevel == 38){
							GameManager.Instance.UpdateScore(scoreCoin * 9 + scoreDiamond * 0);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 9+" coins");
							
						}else if(GameManager.Instance.currentLevel == 36){
							GameManager.Instance.UpdateScore(scoreCoin * 3 + scoreDiamond * 2);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 3+" coins\nand " + 2 + " diamonds");
							
						}else if(GameManager.Instance.currentLevel == 34){
							GameManager.Instance.UpdateScore(scoreCoin * 4 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 4+" coins\nand " + 1 + " diamond");
							
						}else if(GameManager.Instance.currentLevel == 31){
							GameManager.Instance.UpdateScore(scoreCoin * 8 + scoreDiamond * 0);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 8+" coins");
						
						}else if(GameManager.Instance.currentLevel == 29){
							GameManager.Instance.UpdateScore(scoreCoin * 5 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 5+" coins\nand " + 1 + " diamond");
							
						}else if(GameManager.Instance.currentLevel == 20){
							GameManager.Instance.UpdateScore(scoreCoin * 6 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 6+" coins\nand " + 1 + " diamond");
							
						}else if(GameManager.Instance.currentLevel == 14){
							GameManager.Instance.UpdateScore(scoreCoin * 4 + scoreDiamond * 0);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 4+" coins");
							
						}else if(GameManager.Instance.currentLevel == 10){
							GameManager.Instance.UpdateScore(scoreCoin * 4 + scoreDiamond * 0);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 4+" coins");
							
						}
						
						StartCoroutine("DeleteObjectsText");
						GameManager.Instance.cannotSetTrap = false;
					}
					
				}else if(gameObject.tag == "Chest3"){
					
					// Chest3 only rewards level 38: 50 * 7 + 300 = 650 points, shown as "+350
					// coins" and 1 diamond; on any other level it opens without a score.
					if(GameManager.Instance.interactKeyDown || GameManager.Instance.interactButton){
						
						Debug.Log("Chest");
						
						if(GameManager.Instance.gotHitStart){
							return;
						}
						
						objectOpen = true;
						
						GameManager.Instance.interactButton = false;
						
						MusicManager.Instance.StartFX(openSound);
						GameManager.Instance.UpdateObjects();
						
						closed.SetActiveRecursively(!isShown);
						open.SetActiveRecursively(isShown);
						
						collider.enabled = false;
						
						if(GameManager.Instance.currentLevel == 38){
							GameManager.Instance.UpdateScore(scoreCoin * 7 + scoreDiamond * 1);
							GameManager.Instance.ShowObjects("+"+ scoreCoin * 7+" coins\nand " + 1 + " diamond");
							
						}
						
						StartCoroutine("DeleteObjectsText");
						GameManager.Instance.cannotSetTrap = false;
					}
				}
				
				
			}else{
				
				// The player is inside the trigger but not facing the object. The first such step
				// after facing sets turnedAway and clears cannotSetTrap; later steps return here
				// until the player faces the object again.
				if(turnedAway){
					return;
				}
				
				turnedAway = true;
				
				if(GameManager.Instance.cannotSetTrap){
					GameManager.Instance.cannotSetTrap = false;
				}
				
			}
			
		}
		
	}

	/// <summary>
	/// Runs without the game-mode, movement and facing guards of OnTriggerStay, so it reacts even
	/// while paused or moving.
	/// </summary>
	void OnTriggerExit(Collider triggered){
		
		// Only a layer 10 Player leaving while cannotSetTrap is set and no crystal is carried
		// clears the flag; with a crystal the flag stays set.
		if(triggered.gameObject.layer == 10 && triggered.gameObject.tag == "Player" && GameManager.Instance.cannotSetTrap && !GameManager.Instance.hasMagicCrystal){
			//if player has no crystal you can set traps
			GameManager.Instance.cannotSetTrap = false;
		}
		
		// A crystal leaving clears its spot's active flag. This is what lets Update open a spot
		// once GameManager marks it finished, because Update requires the flag to be false.
		if(triggered.gameObject.tag == "MagicCrystal" && triggered.gameObject.layer == 10){
		
			if(gameObject.tag == "MagicCrystalSpot1"){
				
				Debug.Log("MagicCrystalSpot1Exit");
				GameManager.Instance.magicCrystal1SpotActive = false;
					
			}else if(gameObject.tag == "MagicCrystalSpot2"){
				
				GameManager.Instance.magicCrystal2SpotActive = false;
				
			}else if(gameObject.tag == "MagicCrystalSpot3"){
				
				GameManager.Instance.magicCrystal3SpotActive = false;
				
			}else if(gameObject.tag == "MagicCrystalSpot4"){
				
				GameManager.Instance.magicCrystal4SpotActive = false;
				
			}else if(gameObject.tag == "MagicCrystalSpot5"){
				
				GameManager.Instance.magicCrystal5SpotActive = false;
				
			}else if(gameObject.tag == "MagicCrystalSpot6"){
				
				GameManager.Instance.magicCrystal6SpotActive = false;
				
			}else if(gameObject.tag == "MagicCrystalSpot7"){
				
				GameManager.Instance.magicCrystal7SpotActive = false;
				
			}else if(gameObject.tag == "MagicCrystalSpot8"){
				
				GameManager.Instance.magicCrystal8SpotActive = false;
				
			}else if(gameObject.tag == "MagicCrystalSpot9"){
				
				GameManager.Instance.magicCrystal9SpotActive = false;
				
			}else if(gameObject.tag == "MagicCrystalSpot10"){
				
				GameManager.Instance.magicCrystal10SpotActive = false;
				
			}else if(gameObject.tag == "MagicCrystalSpot11"){
				
				GameManager.Instance.magicCrystal11SpotActive = false;
				
			}else if(gameObject.tag == "MagicCrystalSpot12"){
				
				GameManager.Instance.magicCrystal12SpotActive = false;
				
			}else if(gameObject.tag == "MagicCrystalSpot13"){
				
				GameManager.Instance.magicCrystal13SpotActive = false;
				
			}else if(gameObject.tag == "MagicCrystalSpot14"){
				
				GameManager.Instance.magicCrystal14SpotActive = false;
				
			}else if(gameObject.tag == "MagicCrystalSpot15"){
				
				GameManager.Instance.magicCrystal15SpotActive = false;
				
			}
			
			
		}
		
	}
	
	/// <summary>
	/// Clears the reward text by passing an empty string to ShowObjects after a fixed delay. It
	/// runs as a coroutine on this object; each chest opening starts its own copy.
	/// </summary>
	IEnumerator DeleteObjectsText () {
    	// The 1.5 second wait is scaled game time, since WaitForSeconds follows Time.timeScale.
    	yield return new WaitForSeconds (1.5f);
		GameManager.Instance.ShowObjects(string.Empty);	
	}
	
}
