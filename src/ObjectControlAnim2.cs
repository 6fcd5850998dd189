/*
 * Serves a pearl pickup tagged MagicPearl and electric fields with any other tag, each showing a
 * sprite from a child tk2dSpriteAnimator. While the player stands still in the trigger facing up,
 * GameManager.cannotSetTrap is raised, and leaving lowers it. For the pearl an interact press
 * takes it once: the sprite is emptied, 50000 points are added, a message shows for two seconds
 * and level completion starts. ElecFieldDeactivated empties a field's sprite and turns its trigger
 * off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class ObjectControlAnim2 : MonoBehaviour
{		
	public Transform theActualObject;
	tk2dSpriteAnimator objectSprite;
	int scorePearl = 50000;
	bool pearlTaken = false;
	
	void Awake()
	{
		
		objectSprite = GetComponentInChildren (typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator;		
		
		
		
		objectSprite.Play ("idleAnim");
		objectSprite.AnimationCompleted = null;
		
		
		theActualObject = objectSprite.gameObject.transform;
		
		
		if (gameObject.tag != "MagicPearl") {
			
			// Any object not tagged MagicPearl is renamed ElecField, whatever its scene name.
			gameObject.name = "ElecField";
		}
		
	}
	
	
	
	void Start()
	{
		
	}
	
	
	
	void  Update ()
	{		
		
		
		
		
	}
	
	
	
	public void ElecFieldDeactivated()
	{
		
		
		objectSprite.Play ("emptyAnim");
		objectSprite.AnimationCompleted = null;

		// With its collider off, the field no longer raises any trigger events, not even the exit
		// that would release the trap block, so it is released here.
		GetComponent<Collider>().enabled = false;
		GameManager.Instance.cannotSetTrap = false;
		
	}
	
	
	
	void  OnTriggerStay ( Collider triggered  )
	{
		
		if (pearlTaken) {
			return;
		}
		
		
		if (GameManager.Instance.gameMode == GameManager.GameMode.Paused || GameManager.Instance.gameMode != GameManager.GameMode.Playing) {
			return;
		}	
		
		
		
		if (GameManager.Instance.movingUp || GameManager.Instance.movingDown || GameManager.Instance.movingLeft || GameManager.Instance.movingRight) {			
			return;	
		}
		
		
		if (GameManager.Instance.gotHitStart) {
			return;
		}		
		
		
		if (!GameManager.Instance.rePositionedWall) {
			return;
		}
		
		
		
		
		// Only the player facing up counts; for a field this does nothing beyond blocking trap
		// setting.
		if (triggered.gameObject.layer == 10 && triggered.gameObject.tag == "Player" && GameManager.Instance.facingUp) {
			
			
			if (!GameManager.Instance.cannotSetTrap) {
				
				GameManager.Instance.cannotSetTrap = true;
				
			}
			
			
			
			
			if (gameObject.tag == "MagicPearl") {
				
				
				if ( GameManager.Instance.interactKeyDown || GameManager.Instance.interactButton ) {
					
					if (GameManager.Instance.gotHitStart) {
						return;
					}					
					
					
					pearlTaken = true;
					// While gotHitStart stays set, this handler and the crystal's stay handler
					// both return early.
					GameManager.Instance.gotHitStart = true;
					GameManager.Instance.interactButton = false;
						
					objectSprite.Play ("emptyAnim");
					objectSprite.AnimationCompleted = null;
					
					
					GameManager.Instance.UpdateScore(scorePearl);
					
					GameManager.Instance.ShowObjects("Blue Magic Pearl\n+" + scorePearl);
					
					StartCoroutine(DeleteObjectsText());
					
					GameManager.Instance.StartCompletedLevel();					
					
				}
				
				
			}		
			
		}
		
		
		
		
	}
	
	
	
	
	void OnTriggerExit ( Collider triggered  )
	{
		
		
		
		if (triggered.gameObject.layer == 10 && triggered.gameObject.tag == "Player" && GameManager.Instance.cannotSetTrap) {
			
			GameManager.Instance.cannotSetTrap = false;
			
		}
		
		
		
	}
	
	
	
	/// <summary>
	/// Clears the pick-up message two seconds after it was shown.
	/// </summary>
	IEnumerator DeleteObjectsText()
	{
		
		
		yield return new WaitForSeconds(2.0f);
		
		
		GameManager.Instance.ShowObjects(string.Empty);
		
		
		
	}
	
	
	
	
	
}
