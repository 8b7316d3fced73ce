using BraroTo.Data;
using UnityEngine;
using UnityEngine.UI;

// A row of a server top list: the player's name, flag and rank; the kind of list fills the rest.
public class BaseRankItem : MonoBehaviour
{
    public Text nickName;
    public Image flagCountry;
    public Text rank;

    public virtual void SetData(UserBase _data, RewardInfo rewardInfos, int _rank)
    {
        if (rank != null)
        {
            rank.text = _rank.ToString();
        }
    }
}
