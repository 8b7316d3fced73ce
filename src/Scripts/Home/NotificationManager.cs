using System;

// Reminds the player to come back for the daily gift.
public class NotificationManager : Singleton<NotificationManager>
{
    public void PushNotification()
    {
        LocalNotification.SendNotification(1, TimeSpan.FromDays(1), "Galaxy Attack", "Your daily gift is waiting!");
    }
}
