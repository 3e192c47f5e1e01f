/*
 * Assembles the licensing snapshot of this installation in a single Build call. It copies host
 * facts from system information, product build and key, SQL connection details and the database
 * id, and counts designers and consumers through the access point, leaving out the licence's
 * excluded e-mails. Each injected part setter then gets the filled object to add to or change.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using GalveDor.Core.Licensing;
using Pelvazo.SystemInfo;

namespace GarmeFen.Core.Licensing;

/// <summary>
/// The machine (system information), the product (build version, licence key = the client guid), the portal
/// database and the licensed user counts; then every <see cref="IMachineInformationPartSetter"/> fills its part.
/// </summary>
[SingleInstance(As = [typeof(IMachineInformationBuilder)])]
public class MachineInformationBuilder(
    ISystemInformation systemInformation,
    IProductInformation productInformation,
    ClientGuid clientGuid,
    DatabaseId databaseId,
    ISqlServerConnectionInfoProvider sqlServerConnectionInfoProvider,
    ILicenseStore licenseStore,
    IEnumerable<IMachineInformationPartSetter> partSetters) : IMachineInformationBuilder
{
    public MachineInformation Build(IAccessPoint accessPoint)
    {
        // The licence is read once and turned into an array, so both counts use the same exclusion
        // list and the sequence is not enumerated twice.
        var excludedEmails = licenseStore.GetLicense().EmailsExcludedFromUserCount.ToArray();
        var machineInformation = new MachineInformation
        {
            FullyQualifiedDomainName = systemInformation.ActiveDirectoryDomainName,
            FullyQualifiedHostName = systemInformation.FullyQualifiedHostName,
            NetBIOSHostName = systemInformation.NetBIOSMachineName,
            ProcessOwnerUserName = systemInformation.ProcessOwnerUserName,
            LoggedInUserName = systemInformation.LoggedOnUserName,
            OSVersion = systemInformation.OSVersion,
            DotNetVersion = systemInformation.DotNetVersion,
            Is64BitOS = systemInformation.Is64BitOperatingSystem,
            Is64BitAppPool = systemInformation.Is64BitAppPool,
            ProcessorName = systemInformation.ProcessorName,
            ProcessorMhz = systemInformation.ProcessorMhz,
            ProcessorCount = systemInformation.ProcessorCount,
            ApplicationPoolMemoryGB = Gigabytes(systemInformation.ApplicationPoolMemoryGB),
            TotalSystemMemoryGB = Gigabytes(systemInformation.TotalSystemMemoryGB),
            AvailableSystemMemoryGB = Gigabytes(systemInformation.AvailableSystemMemoryGB),
            LogicalDrives = systemInformation.LogicalDrives,
            SqlServerVersion = sqlServerConnectionInfoProvider.ServerVersion,
            SqlServerName = sqlServerConnectionInfoProvider.ServerName,
            SqlDatabaseName = sqlServerConnectionInfoProvider.DatabaseName,
            DatabaseId = databaseId.Value,
            ProductVersion = productInformation.BuildVersion,
            ProductKey = clientGuid.Value.ToString(),
            DesignerCount = accessPoint.DesignerCount(excludedEmails),
            ConsumerCount = accessPoint.ConsumerCount(excludedEmails),
        };
        // The part setters run after every field above is set, so they can read or overwrite any
        // of them. Their order is the order of the injected sequence.
        foreach (var partSetter in partSetters)
            partSetter.Set(machineInformation);
        return machineInformation;
    }

    /// <summary>
    /// Formats with at most two decimals and uses the invariant culture, so the separator is always
    /// a dot. For example, 15.456 gives "15.46", 16.0 gives "16" and 0.5 gives "0.5".
    /// </summary>
    private static string Gigabytes(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);
}
