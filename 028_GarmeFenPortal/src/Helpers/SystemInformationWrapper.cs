/*
 * Exposes host, process and hardware facts through the ISystemInformation interface by passing
 * each member, unchanged, to one SystemInformation object that it creates itself.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;

namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// Registered as a single instance and only under the interface, so consumers resolve
    /// ISystemInformation and all share this wrapper and its one inner object.
    /// </summary>
    [SingleInstance(As=[typeof(Pelvazo.SystemInfo.ISystemInformation)])]
    public class SystemInformationWrapper : Pelvazo.SystemInfo.ISystemInformation
    {
        /// <summary>
        /// Created with the wrapper and never replaced. Each property reads through to it on every
        /// access, so any caching or refresh is up to the inner object.
        /// </summary>
        private readonly Pelvazo.SystemInfo.SystemInformation _systemInformation = new Pelvazo.SystemInfo.SystemInformation();
        public string ActiveDirectoryDomainName => _systemInformation.ActiveDirectoryDomainName;

        public string FullyQualifiedHostName => _systemInformation.FullyQualifiedHostName;

        public string NetBIOSMachineName => _systemInformation.NetBIOSMachineName;

        public string ProcessOwnerUserName => _systemInformation.ProcessOwnerUserName;

        public string LoggedOnUserName => _systemInformation.LoggedOnUserName;

        public IReadOnlyList<string> MacAddresses => _systemInformation.MacAddresses;

        public string OSVersion => _systemInformation.OSVersion;

        public string DotNetVersion => _systemInformation.DotNetVersion;

        public string[] LogicalDrives => _systemInformation.LogicalDrives;

        public double AvailableSystemMemoryGB => _systemInformation.AvailableSystemMemoryGB;

        public double TotalSystemMemoryGB => _systemInformation.TotalSystemMemoryGB;

        public double ApplicationPoolMemoryGB => _systemInformation.ApplicationPoolMemoryGB;

        public int ProcessorCount => _systemInformation.ProcessorCount;

        public bool Is64BitAppPool => _systemInformation.Is64BitAppPool;

        public bool Is64BitOperatingSystem => _systemInformation.Is64BitOperatingSystem;

        public string ProcessorName => _systemInformation.ProcessorName;

        public string ProcessorMhz => _systemInformation.ProcessorMhz;
    }
}
