/*
 * Shows and grants the reward for a boss from a flat reward table. CheckRewardBoss enables the
 * claim button when the boss's PlayerPrefs claim flag is unset and it has at least one star. It
 * also turns on the single reward icon for that boss index, writes its amount and remembers the
 * reward kind. ClickClaimReward maps the boss being viewed to a table index and grants that amount
 * as gold, crystals, normal chests or epic chests, according to the remembered kind. It then sets
 * the claim flag and hides the panel, so CheckRewardBoss must have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;
public class UIRewardBoss : MonoBehaviour
{
    public GameObject objReward;
    public GameObject chestNormal;
    public Text txtNormal;
    public GameObject chestEpic;
    public Text txtEpic;
    public GameObject gold;
    public Text txtGold;
    public GameObject crystal;
    public Text txtCrystal;
    public Button btnClaimReward;
    /// <summary>
    /// Set only by CheckRewardBoss; ClickClaimReward switches on whatever value it was last given.
    /// </summary>
    TypeRewardBoss typeRewardBoss;

    /// <summary>
    /// 35 entries read by index rather than in fixed-size groups. The entries read by the GOLD
    /// display cases (0, 4, 8, 12, 16, 19) are the large amounts; the rest are counts whose kind
    /// depends on the case that reads them.
    /// </summary>
    private int[] reward = {
    1000,1,1,1,
    2000, 1,1, 1,
    3000, 1,2, 1,
    4000, 1,2, 1,
     5000, 2,1,
		6000, 2,3,1,1,1,1,1,1,1,3,1,1,1,1,1};
    /// <summary>
    /// starBoss only affects the button: any value above 0 with an unset flag enables it, while the
    /// icon and amount are shown regardless.
    /// </summary>
    public void CheckRewardBoss(int indexBoss, int starBoss)
    {
        // The claim flag key is CLAIM_CHEST_BOSS plus the index; ClickClaimReward writes the same
        // key, except that table index 29 is written under 1000.
        if (PlayerPrefs.GetInt(GAMESTATE.CLAIM_CHEST_BOSS+ indexBoss.ToString()) == 0 && starBoss > 0)
        {
            btnClaimReward.interactable = true;
        }
        else
        {
            btnClaimReward.interactable = false;
        }

        // All four icons are hidden first so only the matching case turns one back on; an index
        // with no case leaves every icon hidden and typeRewardBoss unchanged.
        chestNormal.SetActive(false);
        chestEpic.SetActive(false);
        gold.SetActive(false);
        crystal.SetActive(false);

        switch (indexBoss)
        {
            // Each case shows reward[indexBoss], except 1000, which reads reward[29], and 32 to
            // 34, which read reward[31].
            case 0:
                Debug.Log("vào đây " + indexBoss);

                gold.SetActive(true);
                
                    // Gold labels here show the bare number, while chest and crystal labels use an
                    // x prefix.
                    txtGold.text = reward[0].ToString();
                   

                typeRewardBoss = TypeRewardBoss.GOLD;
                break;
            case 1:
                Debug.Log("vào đây " + indexBoss);

                chestNormal.SetActive(true);

                    txtNormal.text = "x" + reward[1].ToString();
               

                typeRewardBoss = TypeRewardBoss.NORMAL;

                break;

            case 2:
                Debug.Log("vào đây " + indexBoss);

                crystal.SetActive(true);

                txtCrystal.text = "x" + reward[2].ToString();
                
                typeRewardBoss = TypeRewardBoss.CRYSTAL;

                break;
            case 3:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                    txtEpic.text = "x" + reward[3].ToString();
                

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;
            case 4:
                Debug.Log("vào đây " + indexBoss);

                gold.SetActive(true);

                    txtGold.text = reward[4].ToString();
               

                typeRewardBoss = TypeRewardBoss.GOLD;

                break;
            case 5:
                Debug.Log("vào đây " + indexBoss);

                chestNormal.SetActive(true);

                    txtNormal.text = "x" + reward[5].ToString();
               

                typeRewardBoss = TypeRewardBoss.NORMAL;

                break;

            case 6:
                Debug.Log("vào đây " + indexBoss);

                crystal.SetActive(true);

                txtCrystal.text = "x" + reward[6].ToString();
               

                typeRewardBoss = TypeRewardBoss.CRYSTAL;

                break;
            case 7:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                    txtEpic.text = "x" + reward[7].ToString();
                

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;
            case 8:
                Debug.Log("vào đây " + indexBoss);

                gold.SetActive(true);

                    txtGold.text = reward[8].ToString();
               

                typeRewardBoss = TypeRewardBoss.GOLD;

                break;
            case 9:
                Debug.Log("vào đây " + indexBoss);

                chestNormal.SetActive(true);

                    txtNormal.text = "x" + reward[9].ToString();
               

                typeRewardBoss = TypeRewardBoss.NORMAL;

                break;

            case 10:
                Debug.Log("vào đây " + indexBoss);

                crystal.SetActive(true);

                txtCrystal.text = "x" + reward[10].ToString();

              
                typeRewardBoss = TypeRewardBoss.CRYSTAL;

                break;
            case 11:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                    txtEpic.text = "x" + reward[11].ToString();
               

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;
            case 12:
                Debug.Log("vào đây " + indexBoss);

                gold.SetActive(true);

                    txtGold.text = reward[12].ToString();
               

                typeRewardBoss = TypeRewardBoss.GOLD;

                break;
            case 13:
                Debug.Log("vào đây " + indexBoss);

                chestNormal.SetActive(true);

                    txtNormal.text = "x" + reward[13].ToString();
               

                typeRewardBoss = TypeRewardBoss.NORMAL;

                break;

            case 14:
                Debug.Log("vào đây " + indexBoss);

                crystal.SetActive(true);

                txtCrystal.text = "x" + reward[14].ToString();
              

                typeRewardBoss = TypeRewardBoss.CRYSTAL;

                break;
            case 15:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                    txtEpic.text = "x" + reward[15].ToString();
               

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;
            case 16:
                Debug.Log("vào đây " + indexBoss);

                gold.SetActive(true);

                    txtGold.text = reward[16].ToString();
                

                typeRewardBoss = TypeRewardBoss.GOLD;

                break;
            case 17:
                Debug.Log("vào đây " + indexBoss);

                chestNormal.SetActive(true);

                    txtNormal.text = "x" + reward[17].ToString();
                

                typeRewardBoss = TypeRewardBoss.NORMAL;

                break;

            case 18:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                    txtEpic.text = "x" + reward[18].ToString();
                

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;
            case 19:
                Debug.Log("vào đây " + indexBoss);

                gold.SetActive(true);

                    txtGold.text ="x"+  reward[19].ToString();
                

                typeRewardBoss = TypeRewardBoss.GOLD;

                break;

            case 20:
                Debug.Log("vào đây " + indexBoss);

                chestNormal.SetActive(true);

                txtNormal.text =  reward[20].ToString();
               

                typeRewardBoss = TypeRewardBoss.NORMAL;

                break;

            case 21:
                Debug.Log("vào đây " + indexBoss);

                crystal.SetActive(true);

                txtCrystal.text = "x" + reward[21].ToString();

                typeRewardBoss = TypeRewardBoss.CRYSTAL;

                break;
            case 22:
                Debug.Log("vào đây " + indexBoss+"===="+ reward[22]);

                chestEpic.SetActive(true);

                    txtEpic.text = "x" + reward[22].ToString();
                

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;
            case 23:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                    txtEpic.text = "x" + reward[23].ToString();
                

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;

            case 24:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                    txtEpic.text ="x" + reward[24].ToString();
               

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;
            case 25:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                    txtEpic.text = "x" + reward[25].ToString();

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;

            case 26:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                txtEpic.text = "x" + reward[26].ToString();

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;
            case 27:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                txtEpic.text = "x" + reward[27].ToString();


                typeRewardBoss = TypeRewardBoss.EPIC;

                break;
            case 28:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                    txtEpic.text = "x" + reward[28].ToString();
                

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;

            // Index 1000 displays table entry 29 as crystals; ClickClaimReward stores the claim
            // flag for entry 29 under this same index.
            case 1000:
                Debug.Log("vào đây " + indexBoss);

                crystal.SetActive(true);

                txtCrystal.text = "x" + reward[29].ToString();
                
                typeRewardBoss = TypeRewardBoss.CRYSTAL;

                break;

            case 30:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                txtEpic.text = "x" + reward[30].ToString();

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;
            case 31:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                txtEpic.text = "x" + reward[31].ToString();

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;
             case 32:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                txtEpic.text = "x" + reward[31].ToString();

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;

              case 33:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                txtEpic.text = "x" + reward[31].ToString();

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;
            case 34:
                Debug.Log("vào đây " + indexBoss);

                chestEpic.SetActive(true);

                txtEpic.text = "x" + reward[31].ToString();

                typeRewardBoss = TypeRewardBoss.EPIC;

                break;




        }
    }
    public void ClickClaimReward()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILYTASK_SUCCESS);
        Debug.Log(reward[OnlyBossTypeManager.instance.indexBossView] + "====================" + OnlyBossTypeManager.instance.indexBossView);

        // The viewed boss index is mapped to a table index. Values 18 to 29 shift down by one (18
        // reads reward[17]), 17 becomes 29, and 0 to 16 or 30 and above are used as they are.
        int indexBoss = OnlyBossTypeManager.instance.indexBossView;

        if (OnlyBossTypeManager.instance.indexBossView >17&& OnlyBossTypeManager.instance.indexBossView <30)
        {
            indexBoss -= 1;
        }
        else if (OnlyBossTypeManager.instance.indexBossView == 17)
        {
            indexBoss = 29;
        }
       



        // The amount comes from the mapped index, while the kind comes from the last
        // CheckRewardBoss call; for example, a view of 17 grants reward[29], which is 3.
        switch (typeRewardBoss)
        {
            case TypeRewardBoss.GOLD:
                    Singleton<GoldInapp>.Instance.UpdateGold(reward[indexBoss], CollectGold.BossReward);

                    // The item ids passed to UIRewardAll are 1 for gold, 2 for crystal, 24 for a
                    // normal chest and 25 for an epic chest.
                    UIRewardAll.instance.ShowItem(new int[] { 1 }, new int[] { reward[indexBoss] }, false, false);
               

                break;
            case TypeRewardBoss.CRYSTAL:
                Singleton<GoldInapp>.Instance.UpdateCrystal(reward[indexBoss], CollectCrystal.BossReward);
                
                
                    UIRewardAll.instance.ShowItem(new int[] { 2 }, new int[] { reward[indexBoss] },false,false);
                

                break;
            case TypeRewardBoss.NORMAL:
                    // Chest counts go to ItemManager rather than GoldInapp, with CollectChest.Boss
                    // as the source.
                    Singleton<ItemManager>.Instance.AddNormalChest(reward[indexBoss], CollectChest.Boss);

                    UIRewardAll.instance.ShowItem(new int[] { 24 }, new int[] { reward[indexBoss] }, false, false);
                

                break;

            case TypeRewardBoss.EPIC:
                    Singleton<ItemManager>.Instance.AddEpicChest(reward[indexBoss], CollectChest.Boss);

                    UIRewardAll.instance.ShowItem(new int[] { 25 }, new int[] { reward[indexBoss] }, false, false);
              

                break;

        }
        Debug.Log("typeLOL" + indexBoss);

        // Table index 29 is flagged under 1000 so that CheckRewardBoss(1000) sees it as claimed; a
        // view of 18 instead flags 17.
        if (indexBoss == 29)
        {
            indexBoss = 1000;
        }

        // A flag value of 1 makes CheckRewardBoss disable the button for this index on its next
        // call.
        PlayerPrefs.SetInt(GAMESTATE.CLAIM_CHEST_BOSS + indexBoss, 1);

        // The panel hides itself after the claim; the button state is refreshed only by the next
        // CheckRewardBoss call.
        objReward.SetActive(false);

    }
   
}
