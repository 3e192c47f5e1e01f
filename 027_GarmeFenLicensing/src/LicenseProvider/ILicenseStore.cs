using System;

namespace GarmeFen.Licensing.LicenseProvider
{
    /// <summary>
    /// Where the installed licence and its bookkeeping are kept.
    /// </summary>
    public interface ILicenseStore
    {
        /// <summary>
        /// The installed licence, or the null licence when none is installed.
        /// </summary>
        ILicenseWrapper GetLicense();

        void SetLicense(Guid clientGuid, byte[] licenseWad);

        void SaveLicenseUpdateTime();

        LicenseInfo GetLicenseInfo();

        void UpdateLicenseInfo(LicenseInfo updated);
    }

    /// <summary>
    /// Usage bookkeeping kept beside the licence: storage-limit breaches and the processing-time
    /// grace period.
    /// </summary>
    public class LicenseInfo
    {
        public int BreachingProcessesCount { get; set; }

        public DateTime? BreachingSince { get; set; }

        public DateTime? BreachingExtensionPeriodStarted { get; set; }

        public DateTime? ProcessingTimeGracePeriodStart { get; set; }
    }
}
