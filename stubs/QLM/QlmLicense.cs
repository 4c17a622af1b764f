// Stand-in for the licence library (QlmLicenseLib). There is no licence server here: it refuses every key, so the
// licence it reports is always the expired trial with no time left. No key, setting or date passes it.
namespace QlmLicenseLib
{
    public enum ELicenseStatus { EKeyInvalid = 0, EKeyValid = 2 }

    public class QlmLicense
    {
        public QlmLicense(int licenseModel, string productName, int majorVersion, int minorVersion, string productFamily, string productGuid, string encryptionKey)
        {
        }

        /// <summary>Checks a key; every key is refused.</summary>
        public ELicenseStatus ValidateLicense(string licenseKey)
        {
            return ELicenseStatus.EKeyInvalid;
        }

        /// <summary>Days left of the trial: none.</summary>
        public int DaysLeft { get { return 0; } }
    }
}
