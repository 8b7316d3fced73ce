/*
 * Shows one player's status row during a PvP match: wave and wave time with zero padding, a ship
 * icon, life markers and a nickname whose text and colour reflect waiting, disconnected, defeated
 * or normal play. SetData is called with the player's record and whether the game has started, and
 * a null record marks the player as absent.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class PVPPlayerInGame : MonoBehaviour
{
    public ImageChange imgChange;
    public Image shipIcon;
    public GameObject[] lifes;
    public Text wave;
    public Text waveTime;
    public GameObject watingText;
    public Text nickname;
    Transform mTransform;

    private void Awake()
    {
        mTransform = transform;

        // Before any data arrives, the waiting text is copied into nickname; nickname itself is
        // not null-checked here.
        if(watingText != null)
        {
            nickname.text = watingText.GetComponent<Text>().text;
        }
    }

    public void SetData(PvPPlayerData playerData, bool isGameStarted)
    {
        // A missing record is shown as disconnected only after the start; before it, the row keeps
        // its waiting text.
        if (playerData == null)
        {
            if(isGameStarted && nickname != null)
            {
                nickname.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_disconnected);
                nickname.color = Color.red;
            }
            return;
        }

        // Values under 10 get a leading zero, so wave 7 becomes "W: 07" and wave 12 stays "W: 12".
        if (playerData.wave < 10)
        {
            wave.text = "W: " + string.Format("0{0}", playerData.wave.ToString());
        }
        else
        {
            wave.text = "W: " + playerData.wave.ToString();
        }

        if (playerData.waveTime < 10)
        {
            waveTime.text = "T: " + string.Format("0{0}", playerData.waveTime.ToString());
        }
        else
        {
            waveTime.text = "T: " + playerData.waveTime.ToString();
        }



        if (playerData.isDefeat)
        {
            if(nickname != null)
            {
                nickname.color = Color.yellow;
                nickname.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_defeated);
            }
        }
        else
        {
            if(nickname != null && isGameStarted)
            {
                nickname.color = Color.cyan;
                nickname.text = PvPPlayerProfile.SubStringName(playerData.name);
            }
        }

        // Each ship owns four consecutive sprites in listSprite, picked by GetShipIndex.
        shipIcon.sprite = imgChange.listSprite[GetShipIndex(playerData.ownedShip, playerData.shipSkill)];

        // The loop starts at 1, so lifes[0] is never toggled; with life 3, elements 1 and 2 are
        // shown and the rest hidden.
        for (int i = 1; i < lifes.Length; i++)
        {
            lifes[i].SetActive((i < playerData.life));
        }


    }
    public int GetShipIndex(int ownedShip, int shipSkill)
    {
        // Skill 0 gives the ship's first slot; for ship 3 with skill 2 the index is (3 - 1) * 4 +
        // 2 = 10.
        if (shipSkill == 0)
            return (ownedShip - 1) * 4;
        return (ownedShip - 1) * 4 + shipSkill;
    }

    /// <summary>
    /// Reads the transform cached in Awake, so it must not be called before Awake has run.
    /// </summary>
    public Vector3 Position()
    {
        return mTransform.position;
    }
}
