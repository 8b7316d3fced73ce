/*
 * Wires the three boss difficulty buttons to the matching OnlyBossTypeManager handlers and the
 * help button to a help popup, then fills the three drop-percentage labels. The label values
 * depend on a stored PlayerPrefs flag: when "Crystal_Subcription" equals 1, higher numbers are
 * shown in red. Awake publishes the component as a static instance, and Start does the wiring
 * once.
 */
using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class UIChooseBoss : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so with more than one UIChooseBoss in a scene it holds the last one to
    /// wake.
    /// </summary>
    public static UIChooseBoss instance;

    public OnlyBossTypeManager onlyBoss;

    public Button btnEasy;
    public Button btnMedium;
    public Button btnHard;

    public Text txtNameBoss;
    public Button btnHelpBoss;

    public Text txtEasyPercentDrop;
    public Text txtMediumPercentDrop;
    public Text txtHardPercentDrop;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        btnEasy.onClick.AddListener(() =>
        {
            onlyBoss.HandleEventManagerOnClickEasy();
        });

        btnMedium.onClick.AddListener(() =>
        {
            onlyBoss.HandleEventManagerOnClickMedium();
        });

        btnHard.onClick.AddListener(() =>
        {
            onlyBoss.HandleEventManagerOnClickHard();
        });

        btnHelpBoss.onClick.AddListener(() =>
        {
            ClickShowHelp();
        });

		// 80 - 20 , 70 -30, 60 -40
		// crys 70 - 30, 55 - 45, 40 - 60
		if (PlayerPrefs.GetInt("Crystal_Subcription", 0) != 1) {
		    // A missing key reads as 0 and lands here; the number is passed as the argument for
		    // the localized "msg_drop" entry.
		    txtEasyPercentDrop.text = LocalizationManager.Instance.GetLocalizedValue("msg_drop", 20);
		    txtMediumPercentDrop.text = LocalizationManager.Instance.GetLocalizedValue("msg_drop", 30);
		    txtHardPercentDrop.text = LocalizationManager.Instance.GetLocalizedValue("msg_drop", 40);
		} else {
		    // Only this branch recolours the labels; the other branch leaves their colours as set
		    // in the scene.
		    txtEasyPercentDrop.text = LocalizationManager.Instance.GetLocalizedValue("msg_drop", 30);
		    txtEasyPercentDrop.color = Color.red;
		    txtMediumPercentDrop.text = LocalizationManager.Instance.GetLocalizedValue("msg_drop", 45);
		    txtMediumPercentDrop.color = Color.red;
		    txtHardPercentDrop.text = LocalizationManager.Instance.GetLocalizedValue("msg_drop", 60);
		    txtHardPercentDrop.color = Color.red;
		}

		
    }
    /// <summary>
    /// Also the handler of btnHelpBoss; opens UIHelpBoss through its SingletonPopup instance.
    /// </summary>
    public void ClickShowHelp()
    {
        
        SingletonPopup<UIHelpBoss>.Instance.Show();
    }
}
