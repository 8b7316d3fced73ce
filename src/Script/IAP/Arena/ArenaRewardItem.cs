/*
 * Shows one arena reward row: its win count, reward amount and currency icon, and a claim button.
 * Rows 12 and above get a different background and show one to three hearts. A claimable row's
 * background fades in and out in a loop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ArenaRewardItem : MonoBehaviour
{
    public Text index;
    public Text reward;

    public ImageChange iconGold;
    public Button claimButton;

    public HorizontalLayoutGroup rewardLayouGroup;

    public ImageChange backgroundChange;
    public Image background;

    public GameObject[] remainHearts; 

    public void SetData(int index, int win, int reward, BonusType type, bool canClaim)
    {
        this.index.text = "Win: " + win;
        // "n0" formats with group separators and no decimals, e.g. 12500 as "12,500" in an English
        // culture.
        this.reward.text = reward.ToString("n0");

        // Icon 0 is used for the BonusType value 0 and icon 1 for any other type.
        iconGold.ChangeImageUI(type == 0 ? 0 : 1, false);
        claimButton.interactable = canClaim;

        int backgroundIndex = GetBackgroundIndex(index);
        backgroundChange.ChangeImageUI(backgroundIndex, false);

        // Rows below 12 skip the heart update; higher rows show as many hearts as their background
        // index, e.g. row 13 shows two.
        if (backgroundIndex > 0)
        {
            for (int i = 0; i < remainHearts.Length; i++)
            {
                if (i < backgroundIndex)
                {
                    remainHearts[i].SetActive(true);
                }
                else
                {
                    remainHearts[i].SetActive(false);
                }
            }
        }

        if (canClaim)
        {
            Debug.LogError("Blinking");
            Blinking();
        }

        claimButton.onClick.AddListener(()=> { OnClaimClick(); });

        // The layout group is enabled after a 0.1 second delay, once the texts above have been
        // set.
        Invoke("ResetLayout", 0.1f);
    }

    /// <summary>
    /// Rows 0 to 11 map to background 0, row 12 to 1, row 13 to 2, and any later row to 3.
    /// </summary>
    int GetBackgroundIndex(int index)
    {
        if (index < 12)
            return 0;

        if (index == 12)
            return 1;

        if (index == 13)
            return 2;

        return 3;
    }

    /// <summary>
    /// Fades the background to transparent and back over 0.3 seconds each. Each finish starts the
    /// next fade, so the loop runs for as long as the object lives.
    /// </summary>
    void Blinking()
    {
        background.DOColor(new Color(1f, 1f, 1f, 0f), 0.3f).OnComplete(() =>
        {
            background.DOColor(new Color(1f, 1f, 1f, 1f), 0.3f).OnComplete(() =>
            {
                Blinking();
            });
        });
    }

    void ResetLayout()
    {
        rewardLayouGroup.enabled = true;
    }

    void OnClaimClick()
    {
        claimButton.interactable = false;
    }
}
