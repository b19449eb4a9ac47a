// Stand-in for iOS Native's notification controllers: a desktop has no push service, so registration answers,
// in a frame, with a failed result; the launch notification and the badge number are only kept.
using System;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public class ISN_RemoteNotification
{
    public ISN_RemoteNotification(string body)
    {
        Body = body;
    }

    public string Body { get; private set; }
}

public class ISN_DeviceToken
{
    public string DeviceId { get; set; }
}

public class ISN_RemoteNotificationsRegistrationResult : Result
{
    public ISN_RemoteNotificationsRegistrationResult(ISN_DeviceToken token, Error error) : base(error)
    {
        Token = token;
    }

    public ISN_DeviceToken Token { get; private set; }
}

public class ISN_RemoteNotificationsController : Singleton<ISN_RemoteNotificationsController>
{
    public static event Action<ISN_RemoteNotification> OnRemoteNotificationReceived;

    public ISN_RemoteNotification LaunchNotification { get; set; }

    public void RegisterForRemoteNotifications(Action<ISN_RemoteNotificationsRegistrationResult> callback)
    {
        ISN_RemoteNotificationsRegistrationResult result =
            new ISN_RemoteNotificationsRegistrationResult(null, new Error(3010, "No push notification service on this desktop"));
        PluginLoop.Post(() =>
        {
            if (callback != null)
            {
                callback(result);
            }
        });
    }
}

public class ISN_LocalNotificationsController : Singleton<ISN_LocalNotificationsController>
{
    public int BadgeNumber { get; private set; }

    public void ApplicationIconBadgeNumber(int badges)
    {
        BadgeNumber = badges;
    }
}
