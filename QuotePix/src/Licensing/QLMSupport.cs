using System.Windows.Forms;

namespace Jalteren.Licensing
{
    // Interface to QlmLicenseLib Definitions.  These values designate
    // license information.
    //
    internal sealed class QLMSupport
    {
        // GUID defined in QLM License file to indicate this license is an expired trial license.
        internal const string LicenseGuid_TrialExpired =
           "{A76880B5-2D73-47ff-BC2A-C7829DDA04B9}";

        // GUID defined in QLM License file to indicate this license is an active trial license.
        internal const string LicenseGuid_TrialActive =
           "{3EBE6B7A-148A-4d49-AFF3-D3D2AE4384F4}";

        // GUID defined in QLM License file to indicate this license is a full license.
        internal const string LicenseGuid_Licensed =
           "{E205A4AD-748C-4e47-9B17-D9709D60E5E3}";

        /// <summary>
        /// The class only holds license-state GUID constants; the private constructor keeps it from
        /// being instantiated.
        /// </summary>
        private QLMSupport()
        {

        }
    }
}
