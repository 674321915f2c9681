using System;


public static class StringExtensions
{
    public static string UnescapeXML(this string s)
    {
        if (string.IsNullOrEmpty(s)) return s;
        // "&amp;" is replaced last, so "&amp;lt;" turns into "&lt;" and not "<".
        return s
          .Replace("&apos;", "'")
          .Replace("&quot;", "\"")
          .Replace("&gt;", ">")
          .Replace("&lt;", "<")
          .Replace("&amp;", "&");
    }
}
