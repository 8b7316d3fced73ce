/*
 * Small helpers: a delayed action for coroutines, array and list copies that accept null, and
 * dictionary reads that fall back to an empty string or 0 instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Util
{
    /// <summary>
    /// This must run through StartCoroutine. The wait uses scaled time, so it stalls while
    /// Time.timeScale is 0.
    /// </summary>
    public static IEnumerator IDelayForSecond(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action?.Invoke();
    }

    public static List<T> ArrayToList<T>(T[] array) => array == null ? new List<T>() : new List<T>(array);

    public static T[] ListToArrays<T>(List<T> list) => list == null ? new T[0] : list.ToArray();

    public static string TryGetDictString(Dictionary<string, object> dict, string key) =>
        dict != null && dict.TryGetValue(key, out object value) && value != null ? value.ToString() : string.Empty;

    /// <summary>
    /// Parses the value's text: "12" and a boxed 12L both give 12, while "abc" or 1.5 give 0.
    /// </summary>
    public static int TryGetDictInt(Dictionary<string, object> dict, string key) =>
        dict != null && dict.TryGetValue(key, out object value) && value != null && int.TryParse(value.ToString(), out int result) ? result : 0;
}
