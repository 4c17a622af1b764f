namespace Jalteren.QuotePix
{
    internal sealed class UserSettings
    {
        internal static UserSettings obj = new UserSettings();
        internal string UIVersion { get; set; }
        internal void SaveToFile() { throw new System.NotImplementedException(); }
    }
}
