/*
 * Displays one reward slot of a chest. SetInfo sets the item sprite at native size, with the
 * special border for pieces. SetDefault clears the count and re-enables the animator for the next
 * opening.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemChest : MonoBehaviour
{
	public UIItemChest()
	{
	}

	public void SetInfo(Sprite sprItem, bool isPiece)
	{
		bool flag = isPiece;
		if (flag)
		{
			this.imgBorder.sprite = this.sprSpecial;
		}
		else
		{
			this.imgBorder.sprite = this.sprDefault;
		};
		this.imgItem.sprite = sprItem;
		this.imgItem.SetNativeSize();
	}

	public void SetDefault()
	{
		this.txtNumber.text = string.Empty;
		this.anim.enabled = true;
	}

	public Image imgBorder;

	public Image imgItem;

	public Text txtNumber;

	public Animator anim;

	public Sprite sprDefault;

	public Sprite sprSpecial;
}
