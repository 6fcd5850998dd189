/*
 * Serves two kinds of object, told apart by GameObject tag: crystals tagged MagicCrystal and
 * flames tagged TrapFlame. A crystal is picked up in OnTriggerStay when the player stands in its
 * trigger, faces it, is still and presses interact; Update then pins it to the player plus an
 * offset kept on GameManager. A second press puts it on the first active, unfinished spot, which
 * scores it and locks it there, or else leaves it where it is. GameManager.cannotSetTrap is raised
 * while the player faces or holds a crystal. A flame jumps to GameManager's trap position on
 * ActivateTrapFlame and returns to its recorded start when its clip completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;




public class ObjectControlAnim : MonoBehaviour
{		
	/// <summary>
	/// Replaced in Awake by the transform of the found animator, so a value set in the Inspector
	/// does not survive; every crystal move writes to this transform, which may be a child rather
	/// than this object's own.
	/// </summary>
	public Transform theActualMagicCrystal;
	tk2dSpriteAnimator magicCrystalSprite;
	public bool isShown = true;
	/// <summary>
	/// True only while this particular crystal is carried; GameManager.hasMagicCrystal is the
	/// shared flag saying the player carries some crystal.
	/// </summary>
	bool hasThisMagicCrystal;
	/// <summary>
	/// Once true, this crystal returns early from its enter and stay handlers, so it can be neither
	/// carried nor scored again.
	/// </summary>
	bool crystalOnSpot;
	/// <summary>
	/// Points added through GameManager.UpdateScore when this crystal is set on a spot; that
	/// happens at most once, because crystalOnSpot then stops the stay handler.
	/// </summary>
	int scoreCrystal = 1500;
	/// <summary>
	/// Added to a spot's Y so the placed crystal sits a little above the spot's point, e.g. a spot
	/// at y 4.0 gives 4.18.
	/// </summary>
	float addHeight = 0.18f;
	/// <summary>
	/// Z given to a placed crystal, replacing the z it kept while carried.
	/// </summary>
	float finalPositionZ = -0.3f;
	/// <summary>
	/// Start X and Y of a flame, captured in Awake and restored by TrapFlameCompleteDelegate.
	/// </summary>
	float trapFlameStartX;
	float trapFlameStartY;
	/// <summary>
	/// True while the player is not facing this crystal; lets the turn-away branch of OnTriggerStay
	/// clear cannotSetTrap on the first step after turning away and then stop rewriting it.
	/// </summary>
	bool turnedAway = true;
	public AudioClip crystalPickUpSound;
	public AudioClip crystalSpotSound;
	
	
	
	void Awake()
	{
		
		// Searches this object and its children; if no animator is found the later calls
		// dereference null, so every object using this component needs one.
		magicCrystalSprite = GetComponentInChildren (typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator;
		
		
		
		// Crystals play the idle clip from the start with no completion handler; flames are only
		// played by ActivateTrapFlame.
		if (gameObject.tag != "TrapFlame") {
			magicCrystalSprite.Play ("idleAnim");
			magicCrystalSprite.AnimationCompleted = null;
		}
		
		theActualMagicCrystal = magicCrystalSprite.gameObject.transform;
		
		
		// A flame's start is read from the animator's transform so the completion handler can send
		// the flame back there.
		if (gameObject.tag == "TrapFlame") {
			trapFlameStartX = theActualMagicCrystal.position.x;
			trapFlameStartY = theActualMagicCrystal.position.y;			
		}
		
		
	}
	
	
	
	void Start()
	{
		
	}
	
	
	
	void  Update ()
	{		
		
		// Nothing follows the player unless the game mode is Playing.
		if (GameManager.Instance.gameMode == GameManager.GameMode.Paused || GameManager.Instance.gameMode != GameManager.GameMode.Playing) {
			
			return;
		}
		
		
		// Re-applied every frame so the carried crystal tracks the player; the offset was chosen
		// at pick-up from the facing direction, and z is left unchanged.
		if (hasThisMagicCrystal) {
			
			theActualMagicCrystal.position = new Vector3(GameManager.Instance.playerCurrentPosition.x + GameManager.Instance.offsetPresentX, GameManager.Instance.playerCurrentPosition.y + GameManager.Instance.offsetPresentY, theActualMagicCrystal.position.z);
		}
		
		
	}
	
	
	
	public void ActivateTrapFlame()
	{
		
		// Moves this object to the trap point stored on GameManager while keeping the sprite's z,
		// then plays idle with a handler that sends it back.
		transform.position = new Vector3(GameManager.Instance.MagicTrapPosX, GameManager.Instance.MagicTrapPosY, theActualMagicCrystal.position.z);
		magicCrystalSprite.Play ("idleAnim");
		magicCrystalSprite.AnimationCompleted = TrapFlameCompleteDelegate;
		
	}
	
	
	/// <summary>
	/// Registered by ActivateTrapFlame and never removed for flames, so each later completion
	/// reported by this animator also returns the flame to its start.
	/// </summary>
	void TrapFlameCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		
		
		transform.position = new Vector3(trapFlameStartX, trapFlameStartY, theActualMagicCrystal.position.z);
		
		
	}
	
	
	/// <summary>
	/// Reports contact with layer-13 colliders to GameManager, for flames as well as crystals since
	/// this object's tag is not checked; a collider tagged ElecField produces the field report and
	/// then the wall report.
	/// </summary>
	void OnTriggerEnter (Collider triggered)
	{
		
		
		if (crystalOnSpot) {
			return;
		}
		
		
		if (triggered.gameObject.layer == 13) {
			
			if (triggered.gameObject.tag == "ElecField") {
				
				GameManager.Instance.CrystalHitElecField ();
				
			}
			
			
			GameManager.Instance.CrystalHitWall ();
		}       
		
	}
	
	
	
	
	IEnumerator  Wait ()
	{
		
		
		yield return new WaitForSeconds(0.25f);
		
	}
	
	
	
	
	/// <summary>
	/// Runs every physics step while a collider stays in the trigger; the guards below drop the
	/// step when this crystal is on a spot, the game is not Playing, gotHitStart is set or
	/// GameManager.rePositionedWall is false.
	/// </summary>
	void  OnTriggerStay ( Collider triggered  )
	{
		
		if (crystalOnSpot) {
			return;			
		}
		
		if (GameManager.Instance.gameMode == GameManager.GameMode.Paused || GameManager.Instance.gameMode != GameManager.GameMode.Playing) {
			return;
		}
		
		
		if (GameManager.Instance.gotHitStart) {
			return;
		}
		
		
		if (!GameManager.Instance.rePositionedWall) {
			return;
		}
		
		
		
		
		
		// Only the player (layer 10, tag Player) against a crystal matters; flames and other
		// colliders fall through with no effect.
		if (triggered.gameObject.layer == 10 && triggered.gameObject.tag == "Player" && gameObject.tag == "MagicCrystal") {
			
			// Empty-handed, so this step can only be a pick-up.
			if (!GameManager.Instance.hasMagicCrystal) {
				
				
				// The player must face the crystal, standing on the side the facing direction
				// points away from, and be within 0.2 of it on the other axis. Example: crystal at
				// (2, 1), player facing left at (2.4, 1.1): 2.4 > 2 and 0.8 < 1.1 < 1.2, so it
				// passes; at (2.4, 1.3) it fails.
				if ((GameManager.Instance.facingLeft && (GameManager.Instance.playerCurrentPosition.x > transform.position.x) && ((GameManager.Instance.playerCurrentPosition.y < (transform.position.y + 0.2f) && GameManager.Instance.playerCurrentPosition.y > ((transform.position.y) - 0.2f)))) ||
					(GameManager.Instance.facingRight && (GameManager.Instance.playerCurrentPosition.x < transform.position.x) && ((GameManager.Instance.playerCurrentPosition.y < (transform.position.y) + 0.2f && GameManager.Instance.playerCurrentPosition.y > ((transform.position.y) - 0.2f)))) ||
					(GameManager.Instance.facingDown && (GameManager.Instance.playerCurrentPosition.y > transform.position.y) && ((GameManager.Instance.playerCurrentPosition.x < (transform.position.x) + 0.2f && GameManager.Instance.playerCurrentPosition.x > ((transform.position.x) - 0.2f)))) ||
					(GameManager.Instance.facingUp && GameManager.Instance.playerCurrentPosition.y < transform.position.y) && ((GameManager.Instance.playerCurrentPosition.x < (transform.position.x) + 0.2f && GameManager.Instance.playerCurrentPosition.x > ((transform.position.x) - 0.2f)))) {
					
					
					
					
					// Blocks trap setting while a crystal is faced.
					if (!GameManager.Instance.cannotSetTrap) {
						
						GameManager.Instance.cannotSetTrap = true;
						
					}
					
					
					// Marks the faced state so the else branch knows to clear the block once the
					// player turns away.
					if (turnedAway) {
						
						turnedAway = false;
						
					}
					
					
					if (GameManager.Instance.interactKeyDown  ||   GameManager.Instance.interactButton ) {
						
						
						if (GameManager.Instance.gotHitStart) {
							return;
						}
						
						
						
						
						// Any movement flag cancels the pick-up for this step.
						if (GameManager.Instance.movingUp || GameManager.Instance.movingDown || GameManager.Instance.movingLeft || GameManager.Instance.movingRight) {					
							return;	
						}					
						
						Debug.Log ("MagicCrystalTake");
						
						MusicManager.Instance.StartFX(crystalPickUpSound);
						
						// Both flags are needed: the shared one sends later steps to the put-down
						// branch, and the local one makes only this crystal follow in Update and
						// answer the put-down.
						GameManager.Instance.hasMagicCrystal  = true;
						
						
						hasThisMagicCrystal = true;
						
						// Clears the button flag so the same press isn't read again as a put-down
						// on a later step; interactKeyDown is not cleared here.
						GameManager.Instance.interactButton = false;
						
						
						
						
						// The player's position at pick-up is saved on GameManager in its undo
						// starting-point fields.
						GameManager.Instance.startingPointForUndoX = GameManager.Instance.playerCurrentPosition.x;
						
						GameManager.Instance.startingPointForUndoY = GameManager.Instance.playerCurrentPosition.y;
						
						
						// Called on pick-up and on put-down alike.
						GameManager.Instance.TookSetMagicCrystal ();
						
						
						
						// Places the crystal 0.4 units ahead of the player in the facing
						// direction, e.g. facing left at (3, 2) puts it at (2.6, 2), and stores
						// the offset that Update keeps reapplying.
						if (GameManager.Instance.facingLeft) {
							
							GameManager.Instance.offsetPresentX = -0.4f;
							GameManager.Instance.offsetPresentY = 0;
							
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.playerCurrentPosition.x + GameManager.Instance.offsetPresentX,
							                                             GameManager.Instance.playerCurrentPosition.y + GameManager.Instance.offsetPresentY,
							                                             theActualMagicCrystal.position.z);
						}
						
						else if (GameManager.Instance.facingRight) {
							
							
							GameManager.Instance.offsetPresentX = 0.4f;
							GameManager.Instance.offsetPresentY = 0;
							
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.playerCurrentPosition.x + GameManager.Instance.offsetPresentX,
							                                             GameManager.Instance.playerCurrentPosition.y + GameManager.Instance.offsetPresentY,
							                                             theActualMagicCrystal.position.z);
						}
						
						
						else if (GameManager.Instance.facingDown) {
							
							
							GameManager.Instance.offsetPresentX = 0;
							GameManager.Instance.offsetPresentY = -0.4f;
							
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.playerCurrentPosition.x + GameManager.Instance.offsetPresentX,
							                                             GameManager.Instance.playerCurrentPosition.y + GameManager.Instance.offsetPresentY,
							                                             theActualMagicCrystal.position.z);
						}
						
						else {
							
							
							// Covers facing up, and also any step where none of the other three
							// facing flags is set.
							GameManager.Instance.offsetPresentX = 0;
							GameManager.Instance.offsetPresentY = 0.4f;
							
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.playerCurrentPosition.x + GameManager.Instance.offsetPresentX,
							                                             GameManager.Instance.playerCurrentPosition.y + GameManager.Instance.offsetPresentY,
							                                             theActualMagicCrystal.position.z);
						}
						
						
					}
				} else {
					
					// Turn-away branch: after the first such step it returns at once, so
					// cannotSetTrap is cleared on the change of facing and is not rewritten on
					// every step.
					if (turnedAway) {
						return;
					}
					
					
					turnedAway = true;
					
					if (GameManager.Instance.cannotSetTrap) {
						
						GameManager.Instance.cannotSetTrap = false;
						
					}
					
				}
				
				
			}
			
			else if (GameManager.Instance.hasMagicCrystal == true) {
				
				// Only the carried crystal reacts; other crystals the player walks past while
				// carrying do nothing, and no facing test applies to putting down.
				if (hasThisMagicCrystal == true) {
					
					
					// Keeps trap setting blocked for the whole time a crystal is held.
					if (!GameManager.Instance.cannotSetTrap) {
						
						GameManager.Instance.cannotSetTrap = true;
						
					}
					
					
					
					
					// Put-down follows the same rules as pick-up: an interact press, gotHitStart
					// not set and no movement.
					if (GameManager.Instance.interactKeyDown  ||   GameManager.Instance.interactButton ) {
						
						
						
						
						if (GameManager.Instance.gotHitStart) {
							return;
						}
						
						
						
						
						
						if (GameManager.Instance.movingUp || GameManager.Instance.movingDown || GameManager.Instance.movingLeft || GameManager.Instance.movingRight) {
							return;						
						}
						
						
						
						Debug.Log ("MagicCrystalPutDown");
						
						// The carried state is cleared before deciding where the crystal lands, so
						// in every branch below Update stops moving it.
						GameManager.Instance.hasMagicCrystal = false;	
						
						
						hasThisMagicCrystal = false;
						
						
						GameManager.Instance.interactButton = false;
						
						
						
						GameManager.Instance.TookSetMagicCrystal ();
						
						
						// Trap setting is allowed again even if the player still stands in this
						// trigger.
						GameManager.Instance.cannotSetTrap = false;
						
						
						
						
						
						// Spots are tried in order 1 to 15 and only the first active, unfinished
						// one is used; it is deactivated and marked finished so it can't take a
						// second crystal. The crystal earns scoreCrystal points and a crystal
						// count of 1, plays the spot sound and snaps to the spot: a spot at (5, 4)
						// puts it at (5, 4.18, -0.3).
						if (GameManager.Instance.magicCrystal1SpotActive == true && GameManager.Instance.magicCrystal1SpotFinished == false) {
							
							
							GameManager.Instance.magicCrystal1SpotActive = false;
							
							
							
							
							MusicManager.Instance.StartFX(crystalSpotSound);
							
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							
							
							// From here on the enter and stay handlers return at once, so the
							// placed crystal can't be picked up again.
							crystalOnSpot = true;
							
							// Tells GameManager a crystal was set on a spot.
							GameManager.Instance.putMagicCrystalOnSpot = true;						
							
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal1PosX,GameManager.Instance.magicCrystal1PosY + addHeight,finalPositionZ);
							
							GameManager.Instance.magicCrystal1SpotFinished = true;						
							
						}
						
						else if (GameManager.Instance.magicCrystal2SpotActive == true && GameManager.Instance.magicCrystal2SpotFinished == false) {
							
							// Same steps as spot 1, using spot 2's flags and coordinates; spots 3
							// to 15 below repeat them with their own number.
							GameManager.Instance.magicCrystal2SpotActive = false;
							MusicManager.Instance.StartFX(crystalSpotSound);
							
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							
							
							crystalOnSpot = true;
							
							GameManager.Instance.putMagicCrystalOnSpot = true;
							
							
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal2PosX,GameManager.Instance.magicCrystal2PosY + addHeight,finalPositionZ);
							GameManager.Instance.magicCrystal2SpotFinished = true;
							
							
						}
						
						
						else if (GameManager.Instance.magicCrystal3SpotActive == true && GameManager.Instance.magicCrystal3SpotFinished == false) {
							
							GameManager.Instance.magicCrystal3SpotActive = false;
							
							
							
							
							
							MusicManager.Instance.StartFX(crystalSpotSound);
							
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							
							crystalOnSpot = true;
							
							GameManager.Instance.putMagicCrystalOnSpot = true;
							
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal3PosX,GameManager.Instance.magicCrystal3PosY + addHeight,finalPositionZ);
							GameManager.Instance.magicCrystal3SpotFinished = true;
							
							
						}	
						
						
						else if (GameManager.Instance.magicCrystal4SpotActive == true && GameManager.Instance.magicCrystal4SpotFinished == false) {
							
							
							
							GameManager.Instance.magicCrystal4SpotActive = false;
							
							
							
							
							
							MusicManager.Instance.StartFX(crystalSpotSound);
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							crystalOnSpot = true;
							
							GameManager.Instance.putMagicCrystalOnSpot = true;
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal4PosX,GameManager.Instance.magicCrystal4PosY + addHeight,finalPositionZ);
							GameManager.Instance.magicCrystal4SpotFinished = true;
							
							
						}
						
						
						
						else if (GameManager.Instance.magicCrystal5SpotActive == true && GameManager.Instance.magicCrystal5SpotFinished == false) {
							
							
							GameManager.Instance.magicCrystal5SpotActive = false;
							
							
							
							
							
							MusicManager.Instance.StartFX(crystalSpotSound);
							
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							
							crystalOnSpot = true;
							
							GameManager.Instance.putMagicCrystalOnSpot = true;
							
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal5PosX,GameManager.Instance.magicCrystal5PosY + addHeight,finalPositionZ);
							GameManager.Instance.magicCrystal5SpotFinished = true;
							
							
						}
						
						
						
						
						else if (GameManager.Instance.magicCrystal6SpotActive == true && GameManager.Instance.magicCrystal6SpotFinished == false) {
							
							
							
							GameManager.Instance.magicCrystal6SpotActive = false;
							
							
							
							
							
							MusicManager.Instance.StartFX(crystalSpotSound);
							
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							
							crystalOnSpot = true;
							GameManager.Instance.putMagicCrystalOnSpot = true;
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal6PosX,GameManager.Instance.magicCrystal6PosY + addHeight,finalPositionZ);
							GameManager.Instance.magicCrystal6SpotFinished = true;
							
						}
						
						else if (GameManager.Instance.magicCrystal7SpotActive == true && GameManager.Instance.magicCrystal7SpotFinished == false) {
							
							GameManager.Instance.magicCrystal7SpotActive = false;
							
							
							MusicManager.Instance.StartFX(crystalSpotSound);
							
							
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							
							
							crystalOnSpot = true;
							
							GameManager.Instance.putMagicCrystalOnSpot = true;
							
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal7PosX,GameManager.Instance.magicCrystal7PosY + addHeight,finalPositionZ);						
							GameManager.Instance.magicCrystal7SpotFinished = true;
							
						}
						
						
						else if (GameManager.Instance.magicCrystal8SpotActive == true && GameManager.Instance.magicCrystal8SpotFinished == false) {
							
							
							GameManager.Instance.magicCrystal8SpotActive = false;
							
							
							
							
							
							MusicManager.Instance.StartFX(crystalSpotSound);
							
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							
							crystalOnSpot = true;
							
							GameManager.Instance.putMagicCrystalOnSpot = true;
							
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal8PosX,GameManager.Instance.magicCrystal8PosY + addHeight,finalPositionZ);						
							GameManager.Instance.magicCrystal8SpotFinished = true;
							
						}
						
						else if (GameManager.Instance.magicCrystal9SpotActive == true && GameManager.Instance.magicCrystal9SpotFinished == false) {
							
							GameManager.Instance.magicCrystal9SpotActive  = false;
							MusicManager.Instance.StartFX(crystalSpotSound);
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							
							
							crystalOnSpot = true;
							GameManager.Instance.putMagicCrystalOnSpot = true;
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal9PosX,GameManager.Instance.magicCrystal9PosY + addHeight,finalPositionZ);
							GameManager.Instance.magicCrystal9SpotFinished = true;
						}
						
						
						
						
						else if (GameManager.Instance.magicCrystal10SpotActive == true && GameManager.Instance.magicCrystal10SpotFinished == false) {
							
							GameManager.Instance.magicCrystal10SpotActive = false;
							MusicManager.Instance.StartFX(crystalSpotSound);
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							
							
							crystalOnSpot = true;
							GameManager.Instance.putMagicCrystalOnSpot = true;
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal10PosX,GameManager.Instance.magicCrystal10PosY + addHeight,finalPositionZ);
							GameManager.Instance.magicCrystal10SpotFinished = true;
							
						}
						
						else if (GameManager.Instance.magicCrystal11SpotActive == true && GameManager.Instance.magicCrystal11SpotFinished == false) {
							
							
							GameManager.Instance.magicCrystal11SpotActive = false;
							
							
							
							MusicManager.Instance.StartFX(crystalSpotSound);
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							
							
							crystalOnSpot = true;
							GameManager.Instance.putMagicCrystalOnSpot = true;
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal11PosX,GameManager.Instance.magicCrystal11PosY + addHeight,finalPositionZ);
							GameManager.Instance.magicCrystal11SpotFinished = true;
							
						}
						
						else if (GameManager.Instance.magicCrystal12SpotActive == true && GameManager.Instance.magicCrystal12SpotFinished == false) {
							
							GameManager.Instance.magicCrystal12SpotActive = false;
							
							
							MusicManager.Instance.StartFX(crystalSpotSound);
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							
							
							crystalOnSpot = true;
							
							GameManager.Instance.putMagicCrystalOnSpot = true;
							
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal12PosX,GameManager.Instance.magicCrystal12PosY + addHeight,finalPositionZ);
							
							GameManager.Instance.magicCrystal12SpotFinished = true;
							
						}
						
						else if (GameManager.Instance.magicCrystal13SpotActive == true && GameManager.Instance.magicCrystal13SpotFinished == false) {
							
							GameManager.Instance.magicCrystal13SpotActive = false;
							
							MusicManager.Instance.StartFX(crystalSpotSound);
							
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							
							crystalOnSpot = true;
							
							GameManager.Instance.putMagicCrystalOnSpot = true;
							
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal13PosX,GameManager.Instance.magicCrystal13PosY + addHeight,finalPositionZ);						
							
							GameManager.Instance.magicCrystal13SpotFinished = true;
							
						}
						
						
						else if (GameManager.Instance.magicCrystal14SpotActive == true && GameManager.Instance.magicCrystal14SpotFinished == false) {
							
							GameManager.Instance.magicCrystal14SpotActive = false;
							
							MusicManager.Instance.StartFX(crystalSpotSound);
							
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							
							crystalOnSpot = true;
							
							GameManager.Instance.putMagicCrystalOnSpot = true;
							
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal14PosX,GameManager.Instance.magicCrystal14PosY + addHeight,finalPositionZ);						
							
							GameManager.Instance.magicCrystal14SpotFinished = true;
							
						}
						
						else if (GameManager.Instance.magicCrystal15SpotActive == true && GameManager.Instance.magicCrystal15SpotFinished == false) {
							
							GameManager.Instance.magicCrystal15SpotActive = false;
							
							MusicManager.Instance.StartFX(crystalSpotSound);
							
							GameManager.Instance.UpdateScore(scoreCrystal);
							GameManager.Instance.UpdateMagicCrystal(1);
							
							crystalOnSpot = true;
							
							GameManager.Instance.putMagicCrystalOnSpot = true;
							
							theActualMagicCrystal.position = new Vector3(GameManager.Instance.magicCrystal15PosX,GameManager.Instance.magicCrystal15PosY + addHeight,finalPositionZ);						
							
							GameManager.Instance.magicCrystal15SpotFinished = true;
							
						}
						
						
						
						else {
							
							// No active spot: the crystal stays where it was last placed, since
							// Update no longer moves it, and the pick-up sound plays instead of
							// the spot sound.
							MusicManager.Instance.StartFX(crystalPickUpSound);
							
						}	
						
						
					}
					
					
				}
				
			}
			
			
		}
		
		
	}
	
	
	
	
	
	
	void OnTriggerExit ( Collider triggered  )
	{
		
		
		
		// Leaving a crystal's trigger always lifts the block, whether or not the crystal is
		// carried.
		if (triggered.gameObject.layer == 10 && triggered.gameObject.tag == "Player" && gameObject.tag == "MagicCrystal") {
			
			
			
			
			if (GameManager.Instance.cannotSetTrap) {
				
				GameManager.Instance.cannotSetTrap = false;
				
			}
			
			
			
			
		}
		
		
		
	}
	
	
	
	
}
