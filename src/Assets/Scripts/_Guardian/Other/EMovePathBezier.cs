/*
 * Calls StartRun on Start, immediately when delayStart is zero, otherwise after that many seconds
 * through Invoke.
 */
using UnityEngine;

public class EMovePathBezier : MonoBehaviour
{
    public string pathName;
    public float speed;
    public float delayStart;

    // Use this for initialization
    private void Start()
    {
        if (delayStart == 0f)
            StartRun();
        else
            Invoke(nameof(StartRun), delayStart);
    }

    private void StartRun()
    {
    }
}
