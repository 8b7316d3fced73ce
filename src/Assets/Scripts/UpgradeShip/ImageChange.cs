using UnityEngine;
using UnityEngine.UI;

// Swaps the picture of its object (a SpriteRenderer, or else a UI Image) for one of its list.
public class ImageChange : MonoBehaviour
{
    public Sprite[] listSprite = new Sprite[0];

    public void ChangeImage(int index)
    {
        Sprite sprite = index >= 0 && index < listSprite.Length ? listSprite[index] : null;
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = sprite;
            return;
        }
        Image image = GetComponent<Image>();
        if (image != null) image.sprite = sprite;
    }

    public void ChangeImageUI(int index, bool nativeSize = true)
    {
        Image image = GetComponent<Image>();
        if (image == null) return;
        image.sprite = index >= 0 && index < listSprite.Length ? listSprite[index] : null;
        if (nativeSize) image.SetNativeSize();
    }

    // This picture and those of its children.
    public void ChangeAll(int index, bool includeInactive = false)
    {
        foreach (ImageChange change in GetComponentsInChildren<ImageChange>(includeInactive))
        {
            change.ChangeImage(index);
        }
    }

    // The ship's picture in the skin it uses (PlayerPrefs "SkinActive" + ship).
    public void UpdateSkinSpaceship(int typeSpaceship)
    {
        ChangeImage(PlayerPrefs.GetInt("SkinActive" + typeSpaceship, 0));
    }
}
