/*
 * Repeats a mini-boss attack forever. After timeDelayAtt, one of the first three miniBoss
 * transforms tweens down to y -4.5 and stays for timeDurationAtt before tweening back up to 9.8.
 * After timeNextAtt the coroutine starts itself again, reusing the WaitForSeconds objects built
 * once in Start.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BossWorldCup : MonoBehaviour
{
    public float timeDelayAtt;
    public float timeDurationAtt;
    public float timeNextAtt;
    public Transform[] miniBoss;

    private WaitForSeconds waitAtt;
    private WaitForSeconds durAtt;
    private WaitForSeconds nextAtt;

    void Start()
    {
        waitAtt = new WaitForSeconds(timeDelayAtt);
        durAtt = new WaitForSeconds(timeDurationAtt);
        nextAtt = new WaitForSeconds(timeNextAtt);
        StartCoroutine(WaitAttack());
    }

    IEnumerator WaitAttack()
    {
        // Integer Random.Range(0, 3) gives 0, 1 or 2, so miniBoss needs at least three entries.
        int random = UnityEngine.Random.Range(0, 3);
        yield return waitAtt;
        miniBoss[random].DOMoveY(-4.5f, 1.4f);
        yield return durAtt;
        miniBoss[random].DOMoveY(9.8f, 1.4f);
        yield return nextAtt;

        StartCoroutine(WaitAttack());
    }
}
