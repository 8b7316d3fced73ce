
/*
 * Revive prompt shown when the player dies. Enabling it stops the bomb spawner for special skins,
 * notifies AnalysticManager, and picks a countdown or a plain text prompt from the remote config.
 * It then shows revive buttons whose prices depend on whether a revive was already used in the
 * level, how early the level is, and the game mode. The revive buttons forward to UIGameplay
 * handlers, and Skip closes the panel and opens the endless result or the lose screen. Disabling
 * the panel resumes time, stops the countdown and hides the paid buttons, and Update drains the
 * radial timer while it is active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class UISaveMe : MonoBehaviour
{
    /// <summary>
    /// Holds the most recent instance, assigned in Awake.
    /// </summary>
    public static UISaveMe instance;
    public CountDownNumber countDownNumber;
    public Button btnRelifeFree;
    public Button btnRelifeGold;
    public Button btnRelifeCrystal;
    public Button btnRelifeVideo;
    public Button btnSkip;
    public GameObject txtResurrect;
    public GameObject obCountSave;
    public Image imgAround;
    public Text txtCountdown;
    public Text txtCrystal;
    public Text txtGold;
    /// <summary>
    /// Length of the radial timer in seconds; Update divides timeRun by it.
    /// </summary>
    int totalSecond = 5;
    float timeRun;
    bool isActiveAround;
    /// <summary>
    /// Gold price computed in OnEnable; the early-level and already-revived branches leave the
    /// previous value in place.
    /// </summary>
    public int GoldCost;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // Subscribes handlers on UIGameplay.instance, so that instance must exist by the time this
        // Start runs.
        btnRelifeFree.onClick.AddListener(UIGameplay.instance.ClickRelifeFree);
        btnRelifeGold.onClick.AddListener(UIGameplay.instance.ClickRelifeGold);
        btnRelifeCrystal.onClick.AddListener(UIGameplay.instance.ClickRelifeCrystal);
        btnRelifeVideo.onClick.AddListener(UIGameplay.instance.ClickRelifeVideo);
        btnSkip.onClick.AddListener(ClickSkip);
    }

    private void OnEnable()
    {
        if (ItemManager.isSpecialSkin)
        {
            SpawnEnemyBomb.instance.StopAction();

        }
        Singleton<AnalysticManager>.Instance.ShowSaveMe();
        // With no config the countdown is hidden and the text is shown, the same as when
        // offCountSaveMe is set.
        if (ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.Config != null)
        {
            if (ABIPlugins.Singleton<ABIPlugins.CrossAdsManager>.Instance.Config.offCountSaveMe)
            {
                txtResurrect.SetActive(true);
                obCountSave.gameObject.SetActive(false);
            }
            else
            {
                txtResurrect.SetActive(false);
                obCountSave.gameObject.SetActive(true);
            }
        }
        else
        {
            txtResurrect.SetActive(true);
            obCountSave.gameObject.SetActive(false);
        }

        if (!GameManager.relifeInlevel)
        {
            // At level 2 or lower, or with no saved level, the free revive is offered instead of
            // the paid options.
            if (PlayerPrefs.GetInt("Level", 0) <= 2)
            {
                btnRelifeFree.gameObject.SetActive(true);
            }
            else
            {
                ReviveGold genericSaveMeGold = new ReviveGold();
                if (GameManager.Instance.endless)
                {
                    if (GameManager.Instance.GetGameMode() == GamePlayMode.Tournament)
                    {
                        GoldCost = TSingleton<TournamentHandler>.Instance.RequireGoldOrCrystal;
                    }
                    else
                    {
                        // Endless runs outside tournaments price the revive from the saved
                        // milestone.
                        var tournamentMilestones = EndlessLevelGenerator.GetSaveMileStone;
                        GoldCost = genericSaveMeGold.EndlessReviveGold(tournamentMilestones);
                    }
                }
                else //campaign
                {
                    // Boss campaigns use difficultLevelBoss minus one, so boss difficulty 1 is
                    // priced the same as campaign difficulty 0 on the same level.
                    var bossDiff = GameManager.Instance.bossCampaign ? GameManager.difficultLevelBoss - 1 : GameManager.difficultLevelCampaign;
                    GoldCost = genericSaveMeGold.CampainReviveGold(GameManager.levelScene, bossDiff);
                }

                txtGold.text = GoldCost.ToString("n0");
                btnRelifeGold.gameObject.SetActive(true);
                btnRelifeVideo.gameObject.SetActive(true);
            }
        }
        else
        {
            // After a revive the free option is hidden. A death to a campaign boss offers crystal
            // or gold at boss-specific prices; any other death offers crystal only.
            btnRelifeFree.gameObject.SetActive(false);
            if (GameManager.Instance.dieByBossCampaign != 0)
            {
                txtResurrect.GetComponent<Text>().text = TSingleton<Localization.LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_saveme_boss_campaign);
                btnRelifeCrystal.gameObject.SetActive(true);
                btnRelifeGold.gameObject.SetActive(true);
                Debug.Log($"DieByBossCampaign:{GameManager.Instance.dieByBossCampaign}");
                // dieByBossCampaign is one-based here: a value of 1 reads element 0 of each price
                // array.
                txtCrystal.text = UIGameplay.reviveCrystalBoss[GameManager.Instance.dieByBossCampaign - 1].ToString();
                txtGold.text = UIGameplay.reviveGoldBoss[GameManager.Instance.dieByBossCampaign - 1].ToString("n0");
            }
            else
            {
                btnRelifeCrystal.gameObject.SetActive(true);
            }
        }
    }

    private IEnumerator WaitPause()
    {
        // WaitForSeconds counts scaled time, so the one-second delay only passes while time is
        // running.
        yield return new WaitForSeconds(1f);
        Time.timeScale = 0;
    }

    private void OnDisable()
    {
        // Time scale is reset however the panel closes, so closing it lets normal time resume.
        Time.timeScale = 1;
        countDownNumber.StopCount();
        imgAround.fillAmount = 1;
        isActiveAround = false;
        btnRelifeGold.gameObject.SetActive(false);
        btnRelifeVideo.gameObject.SetActive(false);
        btnRelifeCrystal.gameObject.SetActive(false);
    }

    public void StopCountDown()
    {
        countDownNumber.StopCount();
        isActiveAround = false;
    }

    public void ResumeCountDown()
    {
        countDownNumber.ResumeCount();
        isActiveAround = true;
    }

    public void ClickSkip()
    {
        Time.timeScale = 1;
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Deactivating the panel runs OnDisable, which stops the countdown and hides the paid
        // buttons before the result screen opens.
        gameObject.SetActive(false);
        if (GameManager.Instance.endless)
        {
            GameManager.Instance.ShowEndLess();
        }
        else
        {
            GameManager.Instance.ShowLose();
        }
    }

    void Update()
    {
        // The fill falls linearly: with totalSecond at 5 and timeRun at 2.5, fillAmount is 0.5.
        if (isActiveAround)
        {
            timeRun -= Time.deltaTime;
            imgAround.fillAmount = timeRun / totalSecond;
        }
    }
}
