/*
 * Fills the arena leaderboard from a server request. Awake collects one rank item per child of
 * Content and requests the top arena records for the current user. The callback hides every row,
 * then shows and fills one row per record up to the number of rows, with ranks starting at 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BraroTo;
using BraroTo.Data;

public class ArenaLeaderBoard : MonoBehaviour
{

    public Transform Content;

    ArrayList listRankItem = new ArrayList();

    private BraroTo.ReadTopPvPArenaBehaviour mReadTopPvPArenaBehaviour;

    void Awake()
    {
        mReadTopPvPArenaBehaviour = GetComponent<BraroTo.ReadTopPvPArenaBehaviour>();

        for (int i = 0; i < Content.childCount; i++)
        {
            // Each child of Content must carry the rank item component, and later it is cast to
            // ArenaTopPlayerItem.
            listRankItem.Add(Content.GetChild(i).GetComponent<BaseRankItem>());
        }

        mReadTopPvPArenaBehaviour.Request(GAMESTATE.user_id, OnRecaivedData);
    }

    void OnRecaivedData(List<PvPArenaRecord> data, string rank)
    {
        // Hiding every row first means a shorter result, or null data, leaves no stale entries.
        for (int i = 0; i < listRankItem.Count; i++)
        {
            BaseRankItem item = (BaseRankItem)listRankItem[i];
            item.gameObject.SetActive(false);
        }

        if (data != null)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (i < listRankItem.Count)
                {
                    ArenaTopPlayerItem item = (ArenaTopPlayerItem)listRankItem[i];
                    item.gameObject.SetActive(true);
                    item.SetData(data[i], null, i + 1);

                    // A missing country code falls back to the "unknown" flag.
                    item.ChangeFlagCountry(string.IsNullOrEmpty(data[i].countryCode) ? "unknown" : data[i].countryCode);
                }
            }
        }
    }

    public void OnClickShare()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Singleton<Share>.Instance.ShareScreenshotWithText(" Hey, This is my Arena ranking in Alien Shooter "
			+ "\nhttp://game-news.example/2018/07/arena-ranking.html");
    }
}
