/// <summary>
/// How Panel_Account_Message_Sender opens: 1 writes a text message, 2 records a voice message.
/// </summary>
public enum MessageOpenType
{
    REPLY_MESSAGE = 1
}
