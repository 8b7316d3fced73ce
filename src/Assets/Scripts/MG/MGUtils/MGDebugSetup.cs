/*
 * A debug setup screen. When enabled it loads PlayerPrefs values into input fields; on save it
 * writes the non-empty fields back. Changing scene is guarded by a saved/not-saved marker.
 * txtOutput's text serves as that marker: OnEnable and OnSave set it to "SAVED", OnEdit sets "NOT
 * SAVED", and LoadNextScene checks it before loading LoadStart.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MGDebugSetup : MonoBehaviour
{
    public InputField ifGold;
    public InputField ifCrystal;
    public InputField ifLevelUnlock;
    public InputField ifBossUnlock;
    public InputField ifGunUnlocks;
    public InputField ifEndlessWaveStage;
    public InputField ifPhotonVersion;
    public InputField ifCombatPower;
    public InputField ifPreloadWaves;
    public InputField ifEventLevel;

    public Toggle tServerTest;

    public GameObject warning;
    public Text txtOutput;

    public GameObject objLoading;

    void OnEnable()
    {
        // Fields whose key is not stored keep whatever text they already had.
        if (PlayerPrefs.HasKey("Gold"))
        {
            ifGold.text = PlayerPrefs.GetInt("Gold").ToString();
        }

        if (PlayerPrefs.HasKey("TotalCrystal"))
        {
            ifCrystal.text = PlayerPrefs.GetInt("TotalCrystal").ToString();
        }

        if (PlayerPrefs.HasKey("Level"))
        {
            ifLevelUnlock.text = PlayerPrefs.GetInt("Level").ToString();
        }

        if (PlayerPrefs.HasKey("LevelBossSee"))
        {
            ifBossUnlock.text = PlayerPrefs.GetInt("LevelBossSee").ToString();
        }

        // Parse spaceship unlocks (gun 1 - 10)
        string spaceShipUnlock = string.Empty;
        // Builds a comma list of unlocked ships 1–10; e.g. ships 1, 3 and 4 unlocked give "1,3,4".
        for (int i = 1; i <= 10; i++)
        {
            if (PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(i)) > 0)
            {
                spaceShipUnlock += (spaceShipUnlock.Length > 0 ? "," : string.Empty) + i.ToString();
            }
        }
        ifGunUnlocks.text = spaceShipUnlock;

        if (PlayerPrefs.HasKey("mileStoneWave"))
        {
            ifEndlessWaveStage.text = PlayerPrefs.GetInt("mileStoneWave").ToString();
        }

        if (PlayerPrefs.HasKey("PhotonVersion"))
        {
            ifPhotonVersion.text = PlayerPrefs.GetInt("PhotonVersion").ToString();
        }

        if (PlayerPrefs.HasKey("CheatCP"))
        {
            ifCombatPower.text = PlayerPrefs.GetInt("CheatCP").ToString();
        }

        if (PlayerPrefs.HasKey("preloadWaves"))
        {
            ifPreloadWaves.text = PlayerPrefs.GetInt("preloadWaves").ToString();
        }

        if (PlayerPrefs.HasKey("LeveleventE"))
        {
            ifEventLevel.text = PlayerPrefs.GetInt("LeveleventE").ToString();
        }

        if (PlayerPrefs.HasKey("ServerTest"))
        {
            // The toggle is on only for a stored value of 1.
            tServerTest.isOn = PlayerPrefs.GetInt("ServerTest") == 1;
        }

        // Freshly loaded values count as saved.
        txtOutput.text = "SAVED";
        txtOutput.color = Color.green;
    }

    public void OnEdit(string str)
    {
        // Clearing a field to empty does not mark the screen as unsaved.
        if (!string.IsNullOrEmpty(str))
        {
            txtOutput.text = "NOT SAVED";
            txtOutput.color = Color.red;
        }
    }

    public void OnSave()
    {
        // Gold
        if (!string.IsNullOrEmpty(ifGold.text))
        {
            // Empty fields are skipped so their stored prefs remain. Non-numeric text makes
            // int.Parse throw, which stops the rest of the save, including PlayerPrefs.Save.
            PlayerPrefs.SetInt("Gold", int.Parse(ifGold.text));
        }

        // Crystal
        if (!string.IsNullOrEmpty(ifCrystal.text))
        {
            PlayerPrefs.SetInt("TotalCrystal", int.Parse(ifCrystal.text));
        }

        // Level unlock
        if (!string.IsNullOrEmpty(ifLevelUnlock.text))
        {
            PlayerPrefs.SetInt("Level", int.Parse(ifLevelUnlock.text));
        }

        // Level boss unlock
        if (!string.IsNullOrEmpty(ifBossUnlock.text))
        {
            PlayerPrefs.SetInt("LevelBossSee", int.Parse(ifBossUnlock.text));
        }

        // Gun unlock
        if (!string.IsNullOrEmpty(ifGunUnlocks.text))
        {
            // Spaces are removed before splitting, and each listed ship is set to 1. Unlisted
            // ships are not locked again; e.g. "2, 5" sets only ships 2 and 5.
            string[] targets = ifGunUnlocks.text.Replace(" ", string.Empty).Split(',');
            for (int i = 0; i < targets.Length; i++)
            {
                PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(int.Parse(targets[i])), 1);
            }
        }

        if (!string.IsNullOrEmpty(ifEndlessWaveStage.text))
        {
            PlayerPrefs.SetInt("mileStoneWave", int.Parse(ifEndlessWaveStage.text));
        }

        if (!string.IsNullOrEmpty(ifPhotonVersion.text))
        {
            PlayerPrefs.SetInt("PhotonVersion", int.Parse(ifPhotonVersion.text));
        }

        if (!string.IsNullOrEmpty(ifCombatPower.text))
        {
            PlayerPrefs.SetInt("CheatCP", int.Parse(ifCombatPower.text));
        }

        if (!string.IsNullOrEmpty(ifPreloadWaves.text))
        {
            PlayerPrefs.SetInt("preloadWaves", int.Parse(ifPreloadWaves.text));
        }

        if (!string.IsNullOrEmpty(ifEventLevel.text))
        {
            PlayerPrefs.SetInt("LeveleventE", int.Parse(ifEventLevel.text));
        }

        // Written on every save, even when the text fields are empty.
        PlayerPrefs.SetInt("ServerTest", tServerTest.isOn ? 1 : 0);

        // Writes the prefs to storage before the screen is marked as saved.
        PlayerPrefs.Save();
        txtOutput.text = "SAVED";
        txtOutput.color = Color.green;
    }

    public void LoadNextScene(bool skipWarning)
    {
        // Unless skipWarning is true, unsaved edits show the warning panel instead of loading the
        // next scene.
        if (!skipWarning && txtOutput.text != "SAVED")
        {
            warning.SetActive(true);
            return;
        }

        objLoading.SetActive(true);

        //Move on to next scene
        SceneManager.LoadScene("LoadStart");
    }

    public void CloseWarning()
    {
        warning.SetActive(false);
    }
}
