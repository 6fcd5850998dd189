using UnityEngine;
using System.Collections;

/// <summary>
/// The princess. Turns and moves one cell from the direction buttons GameManager raises, goes back
/// to where she took the crystal on undo, bounces off walls, and runs the hit and level-completed
/// sequences. Her cell and facing are kept in GameManager, where every object script reads them.
/// </summary>
public class PlayerControl : MonoBehaviour
{
	tk2dSpriteAnimator princessSprite;
	public AudioClip wallSound;
	public AudioClip elecFieldSound;
	public AudioClip hitSound;

	float cellSize = 0.4f;
	float moveTime = 0.3f;
	float levelCompletedSoundTime = 2.5f;
	Vector3 cellLeft;

	void Awake()
	{
		princessSprite = GetComponentInChildren(typeof(tk2dSpriteAnimator)) as tk2dSpriteAnimator;

		// GameManager finds her by this name.
		gameObject.name = "Princess";
		cellLeft = transform.position;
		AnimateIdle();
	}

	void Update()
	{
		if (GameManager.Instance.gameMode != GameManager.GameMode.Playing)
		{
			return;
		}

		GameManager gm = GameManager.Instance;
		gm.playerCurrentPosition = transform.position;

		// A button pressed during a move waits until she stands on a whole cell again.
		if (gm.movingLeft || gm.movingRight || gm.movingUp || gm.movingDown)
		{
			return;
		}

		TurnOrMove(ref gm.leftButton, gm.facingLeft, ref gm.movingLeft, ref gm.turnedLeft, -cellSize, 0f);
		TurnOrMove(ref gm.rightButton, gm.facingRight, ref gm.movingRight, ref gm.turnedRight, cellSize, 0f);
		TurnOrMove(ref gm.upButton, gm.facingUp, ref gm.movingUp, ref gm.turnedUp, 0f, cellSize);
		TurnOrMove(ref gm.downButton, gm.facingDown, ref gm.movingDown, ref gm.turnedDown, 0f, -cellSize);

		// Undo is raised only while a crystal is carried; the crystal follows her by its offset.
		if (gm.undoButton)
		{
			gm.undoButton = false;
			transform.position = new Vector3(gm.startingPointForUndoX, gm.startingPointForUndoY, transform.position.z);
			cellLeft = transform.position;
			gm.playerCurrentPosition = transform.position;
		}
	}

	/// <summary>
	/// Facing the button's way she moves one cell; otherwise she only turns that way.
	/// </summary>
	void TurnOrMove(ref bool button, bool facing, ref bool moving, ref bool turned, float x, float y)
	{
		if (!button)
		{
			return;
		}

		button = false;

		if (facing)
		{
			moving = true;
			cellLeft = transform.position;
			iTween.MoveTo(gameObject, iTween.Hash("position", cellLeft + new Vector3(x, y, 0f), "time", moveTime, "easetype", "linear", "oncomplete", "MoveFinished"));
		}
		else
		{
			GameManager.Instance.facingLeft = x < 0f;
			GameManager.Instance.facingRight = x > 0f;
			GameManager.Instance.facingUp = y > 0f;
			GameManager.Instance.facingDown = y < 0f;
			turned = true;
		}
	}

	void MoveFinished()
	{
		GameManager.Instance.movingLeft = false;
		GameManager.Instance.movingRight = false;
		GameManager.Instance.movingUp = false;
		GameManager.Instance.movingDown = false;
		GameManager.Instance.rePositionedWall = true;
	}

	/// <summary>
	/// Walls, the closed side of doors and chests, and the electric field are on layer 13.
	/// </summary>
	void OnTriggerEnter(Collider triggered)
	{
		if (triggered.gameObject.layer == 13)
		{
			if (triggered.gameObject.tag == "ElecField")
			{
				PlayHitSoundElecField();
			}

			BounceBack();
		}
	}

	/// <summary>
	/// Back to the cell she left; until she is there, objects wait on rePositionedWall.
	/// </summary>
	void BounceBack()
	{
		GameManager.Instance.rePositionedWall = false;
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, iTween.Hash("position", cellLeft, "time", moveTime, "easetype", "linear", "oncomplete", "MoveFinished"));
	}

	public void MagicCrystalWall()
	{
		MusicManager.Instance.StartFX(wallSound);
		BounceBack();
	}

	public void PlayHitSoundElecField()
	{
		MusicManager.Instance.StartFX(elecFieldSound);
	}

	public void AnimateIdle()
	{
		princessSprite.Play("idleAnim");
		princessSprite.AnimationCompleted = null;
	}

	void StandStill()
	{
		MoveFinished();
		GameManager.Instance.turnedLeft = false;
		GameManager.Instance.turnedRight = false;
		GameManager.Instance.turnedUp = false;
		GameManager.Instance.turnedDown = false;
		iTween.Stop(gameObject);
	}

	/// <summary>
	/// The level is completed: she stands still, and the level ends once its sound is over.
	/// </summary>
	public void NotMoving()
	{
		StandStill();
		AnimateIdle();
		StartCoroutine(WaitForLevelCompletedSound());
	}

	IEnumerator WaitForLevelCompletedSound()
	{
		yield return new WaitForSeconds(levelCompletedSoundTime);

		if (GameManager.Instance.currentLevel == 51)
		{
			GameManager.Instance.FinishCompletedLastLevel();
		}
		else
		{
			GameManager.Instance.FinishCompletedLevel();
		}
	}

	/// <summary>
	/// The flags are cleared first, so GameManager.Update restarts the level once, on the turn
	/// that ends the hit animation.
	/// </summary>
	public void Hit()
	{
		StandStill();
		GameManager.Instance.gotHit = true;
		GameManager.Instance.gotHitStart = true;
		GameManager.Instance.totalLivesKept = false;
		MusicManager.Instance.StartFX(hitSound);
		princessSprite.Play("hitAnim");
		princessSprite.AnimationCompleted = HitCompleteDelegate;
	}

	void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		GameManager.Instance.facingLeft = false;
		GameManager.Instance.facingRight = false;
		GameManager.Instance.facingUp = false;
		GameManager.Instance.facingDown = true;
		GameManager.Instance.turnedDown = true;
	}
}
