/*
 * Holds references to the leaderboard row components in listLD.
 */
using Newtonsoft.Json;
using UnityEngine;

public class ManagerLD : MonoBehaviour
{
    public leaderboad[] listLD;

    public void loadlistall()
    {
    }

    public void loadlistfre()
    {
    }
}
