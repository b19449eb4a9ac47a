/*
 * Bracket or separator style around a console prefix, or the bare name.
 */
namespace PrettyConsole
{

    public enum PrefixLayout
    {
        Brackets,
        Parentheses,
        Braces,
        AngleBrackets,
        Hyphen,
        Tilde,
        JustName
    }
}
