/*
 * Whether a console message prefix uses several colors or one.
 */
namespace PrettyConsole
{
    public enum PrefixColorType
    {
        MultipleColors,
        SingleColor
    }
}
