using UnityEngine;

// Small helpers of the MG boss modules.
public static class MGUtils
{
    public static bool isOnEditor
    {
        get { return Application.isEditor; }
    }

    // A value between min and max, positive or negative at random.
    public static float GetRandomPosOrNeg(float min, float max)
    {
        float value = Random.Range(min, max);
        return Random.value > 0.5f ? value : -value;
    }
}
