/*
 * Hashable product and machine description that a license report carries: product names, versions,
 * description and build time, the machine details, the legacy user counts and the application
 * name.
 */
using System;

namespace GalveDor.Core.Licensing
{
    public class LicenseRequestInformation : IHashable
    {
        public string ProductName { get; set; }

        public string ProductVersion { get; set; }

        public string ProductInformationalVersion { get; set; }

        public string ProductionAuxiliaryInformationalVersion { get; set; }

        public string ProductDescription { get; set; }

        public DateTime ProductBuildTime { get; set; }

        public MachineInformation MachineInformation { get; set; }

        public LegacyUserCounts LegacyUserCounts { get; set; }

        public string ApplicationName { get; set; }

        /// <summary>
        /// Starts non-null, unlike the Hash of LegacyUserCounts and MachineInformation.
        /// </summary>
        public string Hash { get; set; } = string.Empty;
    }
}
