/// <summary>
/// Decodes Base64 text into bytes, then reads those bytes as UTF-16 little-endian characters.
/// </summary>
internal class TextHelpers
{
    internal static string DecodeBase64Unicode(string text)
    {
        byte[] bytes = System.Convert.FromBase64String(text);
        return System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
    }
}
