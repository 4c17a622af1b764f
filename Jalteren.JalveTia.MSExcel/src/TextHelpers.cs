internal class TextHelpers
{
    /// <summary>
    /// Base64 text is decoded as UTF-16 little-endian; malformed input throws FormatException.
    /// </summary>
    internal static string DecodeBase64Unicode(string f)
    {
        byte[] g = System.Convert.FromBase64String(f);
        string h = System.Text.Encoding.Unicode.GetString(g, 0, g.Length);
        return h;
    }
}
