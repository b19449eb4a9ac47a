// Stand-in for Android Native's Google Play services parts: a desktop has no Play services, so the status is
// SERVICE_MISSING and push registration answers, in a frame, with a failed result.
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
    public GP_PlayServicesStatus GetPlayServicesStatus()
    {
        return GP_PlayServicesStatus.SERVICE_MISSING;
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
        Debug.Log("GoogleCloudMessageService: no Play services on this desktop");
    }

    public void RgisterDevice()
    {
        GP_GCM_RegistrationResult result = new GP_GCM_RegistrationResult(new Error(1, "No Play services on this desktop"));
        PluginLoop.Post(() =>
        {
            if (ActionCMDRegistrationResult != null)
            {
                ActionCMDRegistrationResult(result);
            }
        });
    }
}
