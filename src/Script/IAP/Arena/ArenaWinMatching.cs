/*
 * Picks an opponent win count near the player's: integers from max(0, wins-2) up to min(that+4,
 * 12), upper bound excluded; 5 wins gives 3 to 6.
 */
using UnityEngine;

public class ArenaWinMatching : MonoBehaviour {

    public int GetOptRandomTotalWin(int yourTotalWin)
    {
        int min = Mathf.Max(0, yourTotalWin - 2);

        int max = Mathf.Clamp(min + 4, 0, 12);

        return Random.Range(min, max);
    }
}
