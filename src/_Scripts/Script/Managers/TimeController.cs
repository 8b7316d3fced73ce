using UnityEngine;
using UnityEngine.UI;

// The play clock: counts the seconds of play while the game runs and shows them as mm:ss; PvP shows the match's
// remaining time instead.
public class TimeController : Singleton<TimeController>
{
    public Text txtTime;

    public int timebonus;

    private float second;

    private bool showPvPRemain;

    private void Update()
    {
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }
        second += Time.deltaTime;
        if (second < 1f)
        {
            return;
        }
        second -= 1f;
        timebonus++;
        if (txtTime != null && !showPvPRemain)
        {
            txtTime.text = (timebonus / 60).ToString("00") + ":" + (timebonus % 60).ToString("00");
        }
    }

    public void UpdatePvPRemainTime(string remainTime)
    {
        showPvPRemain = true;
        if (txtTime != null)
        {
            txtTime.text = remainTime;
        }
    }
}
