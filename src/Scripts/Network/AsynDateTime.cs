using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

// Reads the network's time from the Date header of a web answer and gives it to TimeFromToGoogle; without a
// network the device's time stands.
public class AsynDateTime : Singleton<AsynDateTime>
{
    public const string timeUrl = "https://www.google.com";

    public DateTime now => Singleton<TimeFromToGoogle>.Instance.Now();

    public void AsynInternetTime()
    {
        StartCoroutine(ReadTime());
    }

    IEnumerator ReadTime()
    {
        using (UnityWebRequest request = UnityWebRequest.Get(timeUrl))
        {
            yield return request.SendWebRequest();
            string date = request.GetResponseHeader("Date");
            // The header counts whole seconds: a difference within that is the device's time, not a wrong clock.
            if (!request.isNetworkError && DateTime.TryParse(date, out DateTime network)
                && Math.Abs((network.ToUniversalTime() - DateTime.UtcNow).TotalSeconds) > 2)
            {
                TimeFromToGoogle.offset = network.ToUniversalTime() - DateTime.UtcNow;
            }
        }
    }
}
