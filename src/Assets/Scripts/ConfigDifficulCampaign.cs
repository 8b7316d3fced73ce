/*
 * Lets the player pick a difficulty from 0 to 2 for the current campaign level, then checks it
 * before loading the level. OnEnable totals the player's stars and preselects a difficulty. Each
 * arrow click changes the difficulty and calls UpdateUI, which publishes it to GameManager and
 * shows the gold reward and any star requirement. ClickStartGame repeats the same star formula
 * before loading.
 */
using UnityEngine;
using ABIPlugins;
using UnityEngine.SceneManagement;

public class ConfigDifficulCampaign : MonoBehaviour 
{
	public EventClickButton next;
	public EventClickButton back;
	public EventClickButton startGame;
	public TextMesh awardGold;
	public TextMesh starRequire;
	/// <summary>
	/// Selected difficulty. UpdateUI hides back at 0 and next at 2, so clicks keep it in the range
	/// 0 to 2.
	/// </summary>
	int index;
	//Number star can get
	int coutStar;
	void Start () 
	{
		next.OnClickButton+=ClickNext;
		back.OnClickButton+=ClickBack;
		startGame.OnClickButton+=ClickStartGame;
	}

	void OnEnable()
	{
		// Reset because OnEnable runs each time the panel is shown. A level with no saved value
		// counts as 1 star.
		coutStar = 0;
		for (int i = 1; i <= PlayerPrefs.GetInt("Level"); i++) 
		{
			coutStar += PlayerPrefs.GetInt("PassCampaign" + i,1);
		}
		int level = GameManager.levelScene;
		int total = PlayerPrefs.GetInt("PassCampaign" + level,1);
		// Starts on the level's saved pass value, capped at 2.
		index = total;
		if(index>2)
			index=2;
		UpdateUI();
	}

	
	void ClickStartGame()
	{
		int level = GameManager.levelScene;
		int total = PlayerPrefs.GetInt("Level");
		int passCampaign = PlayerPrefs.GetInt("PassCampaign" + level,1);
		// Hard needs a pass value of at least 2, and medium needs at least 1.
		if(index==2 && passCampaign<2)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_pass_hard_mode_first), null, null, string.Empty);
			return;
		}
		if(index==1 && passCampaign<1)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue("msg_pass_medium"), null, null, string.Empty);
			return;
		}

        int neededStar = 0;
        if ((8 - 2 * index) != 0)
        {
             // Example: level 7, index 1 gives (7/6 + 1 + 0) * 10 = 20, and index 2 gives (7/4 + 1
             // + 1) * 10 = 30.
             neededStar = (level / (8 - 2 * index) +1+ index / 2) * 10;
        }


        if (coutStar < neededStar && index != 0)
        {
            SingletonPopup<DialogConfirm>.Instance.Show(Localization.LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_star), null, null, string.Empty);
            return;
        }
        DialogItemManager.check = true;
		Singleton<WaitScene>.Instance.LoadScene("Loading");
	}

	void ClickBack()
	{
		index--;
		UpdateUI();
	}

	void ClickNext()
	{
		index++;
		UpdateUI();
	}
	
	void UpdateUI()
	{
		next.gameObject.SetActive( true);
		back.gameObject.SetActive( true);
		if (index == 0)
			back.gameObject.SetActive(false);
		else if (index == 2)
			next.gameObject.SetActive(false);
		GetComponent<ImageChange>().ChangeImage(index);
		GameManager.difficultLevelCampaign = index;
		int level = GameManager.levelScene;
		int total = PlayerPrefs.GetInt("Level");
		int passCampaign = PlayerPrefs.GetInt("PassCampaign" + level, 1);
		// Example: level 7 at index 1 gives 1600 * 1.25 = 2000 gold, or 200 if the level's pass
		// value is above 1.
		int gold = 1000 + 100 * (level -1 );
		gold = (int)(gold * (1 + index * 0.25f));
		if(passCampaign > index)
			gold = gold / 10;
		awardGold.text = gold + "";
        int neededStar = 0;
        if ((8 - 2 * index) != 0)
        {
            neededStar = (level / (8 - 2 * index) + 1 + index / 2) * 10;
        }
     
        if (coutStar < neededStar && index != 0)
		{
			starRequire.gameObject.SetActive(true);
			starRequire.text = neededStar + "";
		}
		else
		{
			starRequire.gameObject.SetActive(false);
		}
	}
}
