using UnityEngine;
using Notifications;

/// <summary>
/// Schedules the phone's local notification that tells the player the daily bonus can be
/// claimed again, with its title and body in the player's language.
/// </summary>
public class NotificationSender : MonoBehaviour
{
    public void SendNotification(int seconds)
    {
        TextConfigData texts = Resources.Load<TextConfigData>("TextConfigData");
        LocalNotifications.Schedule(seconds,
            LanguageControllerScript.Instance.GetText(texts.iDailyNotificationTitle),
            LanguageControllerScript.Instance.GetText(texts.iDailyNotificationBody));
    }
}
