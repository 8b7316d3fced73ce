// Stand-in for the local-notifications plug-in: the device shows nothing; the notifications scheduled are kept.
using System;
using System.Collections.Generic;

public static class LocalNotification
{
    public static readonly List<(int id, TimeSpan delay, string title, string message)> Scheduled = new List<(int, TimeSpan, string, string)>();

    public static void SendNotification(int id, TimeSpan delay, string title, string message) => Scheduled.Add((id, delay, title, message));

    public static void ClearNotifications() => Scheduled.Clear();
}
