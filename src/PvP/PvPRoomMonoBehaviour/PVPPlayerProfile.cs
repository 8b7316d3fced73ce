/*
 * Fills a player card in the PvP room with name, combat power, win percentage, points, country
 * flag and, outside arena mode, a VIP tag. The avatar, rank frame, medal and stars are picked from
 * the ship and the points, and in arena mode the card also shows win and heart counts. ClearData
 * puts the card into a placeholder state and starts a coroutine that cycles avatar or flag
 * sprites; SetData later stops both loops so the cycling cannot overwrite the real images. Each
 * loop is controlled by a bool that ends it at its next check plus a stored handle that stops it
 * at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using ABIPlugins;
using System;

public class PvPPlayerProfile : MonoBehaviour
{
    public ImageChange rankLayout;
    public ImageChange medal;
    public ImageChange[] stars;
    public ImageChange avata;
    public ImageChange flag;
    public Image flagCountry;
    public Text nickname;
    public Text cp;
    public Text win;
    public Text pvpPoint;
    public Text vip;

    public Text arenaWin;
    public Text arenaRemainHeart;

    private bool mAvatarAnimateEnable;
    private bool mFlagAnimateEnable;

    private Coroutine mIChangeAvatar;
    private Coroutine mIChangeFlag;

    public void SetData(PvPPlayerData playerData)
    {
        nickname.text = playerData.name;
        // "n0" gives group separators and no decimals, e.g. 12345 becomes "12,345" under a culture
        // that uses commas.
        cp.text = playerData.cp.ToString("n0");
        win.text = playerData.winPercent.ToString() + "%";
        pvpPoint.text = playerData.pvpPoint.ToString("n0");
        flagCountry.sprite = FlagManager.Instance.GetCountryFlag(playerData.countryCode);

        // In arena mode the VIP label is left as it is.
        if(ItemManager.pvpMode != BraroTo.PvPMode.PVPArena)
        {
            //VIP
            if (playerData.vip != 0)
            {
                vip.gameObject.SetActive(true);
                vip.text = "VIP " + playerData.vip.ToString();
            }
            else
            {
                vip.gameObject.SetActive(false);
            }
        }

        // ChangeAvatar resets rankLayout to frame 0, so ChangeRankLayout must run after it to set
        // the real frame.
        ChangeAvatar(playerData.ownedShip);
        ChangeRankLayout(playerData.pvpPoint);
        SetActiveStar(playerData.pvpPoint);
        UpdateMedal(playerData.pvpPoint);

        //Stop Animate
        StopAnimateAvatar();
        StopAnimateFlag();

        CheckShowArenaInfo(playerData);
    }

    void CheckShowArenaInfo(PvPPlayerData playerData)
    {
        if (ItemManager.pvpMode == BraroTo.PvPMode.PVPArena)
        {
            // A heart count of -1 or 0 makes the card generate its values locally from the local
            // arena heart count instead of the record.
            if (playerData.arenaRemainHeart == -1 || playerData.arenaRemainHeart == 0)
            {
                //fake dat so voi minh
                var arenaController = new PVPArenaControler();
                var head = arenaController.GetRemainHeart();
                var minDateWin = Mathf.Max(0, head - 2);
                // With 5 hearts, min is 3 and max is 7, so dateWin falls in 3..6 (the int Range
                // excludes its top); the shown wins fall in 0..dateWin-1 and hearts in 1..3; if
                // dateWin is 0, Range(0, 0) yields 0.
                var maxDateWin = Mathf.Clamp(minDateWin + 4, 0, 12);
                var dateWin = UnityEngine.Random.Range(minDateWin, maxDateWin);

                arenaWin.text = UnityEngine.Random.Range(0, dateWin).ToString();
                arenaRemainHeart.text = UnityEngine.Random.Range(1, 4).ToString();
            }
            else
            {
                arenaWin.text = playerData.arenaWin.ToString();
                arenaRemainHeart.text = playerData.arenaRemainHeart.ToString();
            }
        }
    }

    public static string SubStringName(string name)
    {
        // Keeps at most the first 10 characters; a null name would throw on Length.
        if(name.Length > 10)
        {
            name = name.Substring(0, 10);
        }
        return name;
    }

    public void ClearData()
    {
        nickname.text = "...";
        cp.text = "...";
        win.text = "...";
        pvpPoint.text = "...";
        vip.text = "...";
        if(arenaWin != null)
            arenaWin.text = "...";
        if(arenaRemainHeart != null)
            arenaRemainHeart.text = "...";

        // -1 tells ChangeRankLayout to use the placeholder frame 0.
        ChangeAvatar(0);
        ChangeRankLayout(-1);
        SetActiveStar(0);
        UpdateMedal(0);
        // Arena cards cycle flags while waiting; other modes cycle avatars.
        if (ItemManager.pvpMode == BraroTo.PvPMode.PVPArena)
        {
            StartAnimateFlag();
        }
        else
        {
            StartAnimateAvatar();
        }
        flagCountry.sprite = FlagManager.Instance.GetCountryFlag("unknown");
    }

    public void StopAnimateAvatar()
    {
        mAvatarAnimateEnable = false;
        if (mIChangeAvatar != null)
        {
            StopCoroutine(mIChangeAvatar);
        }
    }

    public void StopAnimateFlag()
    {
        mFlagAnimateEnable = false;
        if (mIChangeFlag != null)
        {
            StopCoroutine(mIChangeFlag);
        }
    }

    public void StartAnimateAvatar()
    {
        // The flag is set before the coroutine starts, and any running loop is stopped first, so
        // only one avatar loop runs at a time.
        mAvatarAnimateEnable = true;
        if (mIChangeAvatar != null)
        {
            StopCoroutine(mIChangeAvatar);
        }
        mIChangeAvatar = StartCoroutine(IChangeAvatar(0.1f));
    }

    public void StartAnimateFlag()
    {
        mFlagAnimateEnable = true;
        if (mIChangeFlag != null)
        {
            StopCoroutine(mIChangeFlag);
        }
        mIChangeFlag = StartCoroutine(IChangeFlag(0.1f));
    }

    private void UpdateMedal(int pvpPoint)
    {
        int level = PVPPointCalculator.GetLevelPvP(pvpPoint);
        // Each medal covers three levels: levels 1-3 give medal 0, and levels 4-6 give medal 1.
        int indexMedal = (level - 1) / 3;
        medal.ChangeImageUI(indexMedal);
    }

    IEnumerator IChangeAvatar(float speed)
    {
        int index = 0;
        while (mAvatarAnimateEnable)
        {
            // The first sprite changes only after one delay; the index wraps to 0 at the end of
            // listSprite.
            yield return new WaitForSeconds(speed);
            avata.ChangeImageUI(index);
            index++;
            if (index == avata.listSprite.Length)
            {
                index = 0;
            }
        }
    }

    IEnumerator IChangeFlag(float speed)
    {
        int index = 0;
        while (mFlagAnimateEnable)
        {
            yield return new WaitForSeconds(speed);
            flag.ChangeImageUI(index);
            index++;
            if (index == flag.listSprite.Length)
            {
                index = 0;
            }
        }
    }

    private void SetActiveStar(int pvpPoint)
    {
        int level = PVPPointCalculator.GetLevelPvP(pvpPoint);
        // Stars repeat every three levels: level 5 gives (4 % 3) + 1 = 2 stars, and level 6 gives
        // 3.
        int numActiveStar = (level - 1) % 3 + 1;
        for (int i = 0; i < 3; i++)
        {
            // The first numActiveStar stars get image 0 and the rest image 1; stars must hold at
            // least three entries.
            stars[i].ChangeImageUI((i < numActiveStar) ? 0 : 1);
        }
    }

    private void ChangeRankLayout(int pvpPoint)
    {
        if (pvpPoint != -1)
        {
            int level = PVPPointCalculator.GetLevelPvP(pvpPoint);
            int indexlayout = (level - 1) / 3;
            rankLayout.ChangeImageUI(indexlayout);
        }
        else
        {
            rankLayout.ChangeImageUI(0);
        }
    }

    private void ChangeAvatar(int shipIndex)
    {
        // The frame is always reset to 0 here, whatever the ship.
        int layout = 0;
        avata.ChangeImageUI(shipIndex);
        rankLayout.ChangeImageUI(layout);
    }
}
