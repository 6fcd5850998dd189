using UnityEngine;

/// <summary>
/// A HUD icon for door keys, chest keys or magic scrolls: shown while the player holds at least
/// one. GameManager calls the matching method right after it changes the count.
/// </summary>
public class HUDControl : MonoBehaviour
{
	public GameObject icon;

	public void ReSetHUDKeyDoor()
	{
		ShowIcon(GameManager.Instance.hasKeyDoor);
	}

	public void ReSetHUDKeyChest()
	{
		ShowIcon(GameManager.Instance.hasKeyChest);
	}

	public void ReSetHUDMagicScroll()
	{
		ShowIcon(GameManager.Instance.hasMagicScroll);
	}

	private void ShowIcon(int count)
	{
		icon.active = count > 0;
	}
}
