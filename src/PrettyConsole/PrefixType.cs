/*
 * What a console prefix shows: class name, method name, or nothing.
 */
namespace PrettyConsole
{
    public enum PrefixType
    {
        ClassName,
        MethodName,
        NoPrefix
    }
}
