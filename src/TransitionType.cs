/// <summary>
/// Screen transition kinds: fade or flash, each in and out.
/// </summary>
public enum TransitionType
{
    FadeIn,
    FadeOut,
    FlashIn,
    FlashOut,
}
