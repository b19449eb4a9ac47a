// Stand-in for the QR code plug-in's Utility helper: tells whether scanned text is a web address
// (with or without its http/https scheme).
using System;

public static class Utility
{
    public static bool CheckIsUrlFormat(string text)
    {
        if (string.IsNullOrWhiteSpace(text) || text.Trim().IndexOfAny(new[] { ' ', '\t', '\r', '\n' }) >= 0)
        {
            return false;
        }
        string address = text.Trim();
        if (!address.Contains("://"))
        {
            address = "http://" + address;
        }
        Uri uri;
        return Uri.TryCreate(address, UriKind.Absolute, out uri)
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            && uri.Host.Contains(".");
    }
}
