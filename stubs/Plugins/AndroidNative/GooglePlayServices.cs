// Stand-in for Android Native's Google Play services parts: a desktop has no Play services, so the status is
// SERVICE_MISSING and push registration answers, in a frame, with a failed result. A phone with Play services
// (Status set to SUCCESS) registers for push with a token of its own, and Launch raises the notification the
// app was started from, as the push service would.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public enum GP_PlayServicesStatus
{
    SUCCESS,
    SERVICE_MISSING,
    SERVICE_VERSION_UPDATE_REQUIRED,
    SERVICE_DISABLED,
    SERVICE_INVALID
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
    public static GP_PlayServicesStatus Status = GP_PlayServicesStatus.SERVICE_MISSING;

    public GP_PlayServicesStatus GetPlayServicesStatus()
    {
        return Status;
    }
}

public class GP_GCM_RegistrationResult : Result
{
    public GP_GCM_RegistrationResult(Error error) : base(error)
    {
    }
}

public class GoogleCloudMessageService : Singleton<GoogleCloudMessageService>
{
    public static event Action<GP_GCM_RegistrationResult> ActionCMDRegistrationResult;

    public static event Action<string, Dictionary<string, object>> ActionGCMPushLaunched;

    public string registrationId { get; private set; }

    public void Init()
    {
        if (GooglePlayManager.Status != GP_PlayServicesStatus.SUCCESS)
        {
            Debug.Log("GoogleCloudMessageService: no Play services on this desktop");
        }
    }

    public void RgisterDevice()
    {
        bool services = GooglePlayManager.Status == GP_PlayServicesStatus.SUCCESS;
        registrationId = services ? "gcm-" + Guid.NewGuid().ToString("N") : null;
        GP_GCM_RegistrationResult result = new GP_GCM_RegistrationResult(services ? null : new Error(1, "No Play services on this desktop"));
        PluginLoop.Post(() =>
        {
            if (ActionCMDRegistrationResult != null)
            {
                ActionCMDRegistrationResult(result);
            }
        });
    }

    // The notification the app is launched from: its message and data (e.g. "itype" 1 a friend request, 2 a message).
    public static void Launch(string message, Dictionary<string, object> data)
    {
        PluginLoop.Post(() =>
        {
            if (ActionGCMPushLaunched != null)
            {
                ActionGCMPushLaunched(message, data);
            }
        });
    }
}
