/*
 * Static string helpers. One maps each character to 255 minus its low byte, and one turns Base64
 * text into a UTF-16 string. The remaining members take no input and return fixed values or have
 * empty bodies.
 */
namespace Common.Text
{
    using System;
    using System.Text;

    internal class TextHelpers
    {
        internal static void SetEnabled(bool enabled)
        {
        }

        internal static string InvertCharacters(string text)
        {
            string inverted = "";
            for (int i = 0; i < text.Length; i++)
            {
                // The byte cast keeps only the low 8 bits, so 'A' (0x41) becomes 0xBE and every
                // result stays in 0–255; characters above 0xFF lose their high byte.
                inverted = inverted + ((char) (0xff - (byte) text[i]));
            }
            return inverted;
        }

        internal static string DecodeBase64Unicode(string text)
        {
            byte[] bytes = Convert.FromBase64String(text);
            // Encoding.Unicode reads UTF-16 little-endian, two bytes per character.
            return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        }

        internal static int GetDefaultCount()
        {
            return 0;
        }

        internal static object GetEmptyValue()
        {
            return null;
        }


        internal static void Reset()
        {
        }
    }
}
