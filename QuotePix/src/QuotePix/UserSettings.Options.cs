using System;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// The Options (QP_ShowOptions): defaults that apply to a document and to every document created after they are set.
    /// Not yet set, they are off.
    /// </summary>
    internal sealed partial class UserSettings
    {
        internal bool DisplayStatusWindowDefault { get { return GetFlag("DisplayStatusWindowDefault"); } set { SetFlag("DisplayStatusWindowDefault", value); } }

        internal bool DisplaySmartTagsDefault { get { return GetFlag("DisplaySmartTagsDefault"); } set { SetFlag("DisplaySmartTagsDefault", value); } }

        private bool GetFlag(string name)
        {
            bool value;
            return bool.TryParse(GetValue(name), out value) && value;
        }

        private void SetFlag(string name, bool value)
        {
            SetValue(name, value.ToString());
        }
    }
}
