/// <summary>
/// Tags of the pop-up notices. SyncNetController passes a tag's number to
/// AirPanelManager.PopNotification as the seconds a notice stays up, so SHOP keeps the usual 4.
/// </summary>
public static class PopMessageController
{
    public enum POP_MESSAGE_TAG
    {
        SHOP = 4
    }
}
