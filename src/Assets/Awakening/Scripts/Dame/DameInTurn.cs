/*
 * Every frame, writes ItemManager.totalDameInTurn, cast to int, into the txtTotalDame label.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DameInTurn : MonoBehaviour
{
    public Text txtTotalDame;
    void Update()
    {
        txtTotalDame.text = ((int)ItemManager.totalDameInTurn).ToString();
    }
}
