using QlmLicenseLib;

namespace Jalteren.Licensing
{
    /// <summary>
    /// Wraps the licence library: a key's check gives one of QLMSupport's licence-state GUIDs.
    /// </summary>
    internal sealed class QLMLicense
    {
        private readonly QlmLicense m_license;

        public QLMLicense(int licenseModel, string productName, int majorVersion, int minorVersion, string productFamily, string productGuid, string encryptionKey)
        {
            m_license = new QlmLicense(licenseModel, productName, majorVersion, minorVersion, productFamily, productGuid, encryptionKey);
        }

        /// <summary>
        /// Days left of the trial.
        /// </summary>
        public int TimeRemaining { get { return m_license.DaysLeft; } }

        /// <summary>
        /// Licensed for a valid key; otherwise the active trial while days remain, else the expired trial.
        /// </summary>
        public string ValidateLicense(string licenseKey)
        {
            if (m_license.ValidateLicense(licenseKey) == ELicenseStatus.EKeyValid) { return QLMSupport.LicenseGuid_Licensed; }
            return m_license.DaysLeft > 0 ? QLMSupport.LicenseGuid_TrialActive : QLMSupport.LicenseGuid_TrialExpired;
        }
    }
}
