/*
 * Slides a menu page between openPosition and closePosition with linear iTween moves. Once an open
 * move ends, it tells the manager passed to Setup which page is current, so Setup must run before
 * then.
 */
using UnityEngine;

public class MenuControl : MonoBehaviour 
{
	public string uiSetName;
	
	public Vector3 openPosition;
	public Vector3 closePosition;
	
	public float openSpeedInSeconds = 1.0f;
	public float closeSpeedInSeconds = 1.0f;
	
	private GameObject manager;
	
	public void Open()
	{
					
		iTween.MoveTo(gameObject, iTween.Hash("position", openPosition, "time", openSpeedInSeconds, "easetype", "linear", "oncomplete", "PageOpened"));
	}

	private void PageOpened()
	{
		// Reports only when the page rests at openPosition; Unity's Vector3 == tolerates tiny
		// float differences.
		if (transform.position == openPosition)
		{
			manager.SendMessage("SetCurrentPage", uiSetName);
		}
	}
	
	public void Close()
	{
						
		iTween.MoveTo(gameObject, iTween.Hash("position", closePosition, "time", closeSpeedInSeconds , "easetype", "linear", "oncomplete", "PageClosed"));
		
	}
	
	private void PageClosed()
	{
		
	}
		
	public void Setup(GameObject go)
	{
		manager = go;
	}
}
