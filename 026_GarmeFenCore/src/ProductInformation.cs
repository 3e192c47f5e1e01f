/*
 * Gathers version and build details of the assembly that defines the runtime type, derives numeric
 * forms of the version string, and forwards the remaining fixed values to
 * StaticProductInformation. Current returns an instance that was explicitly assigned, or builds a
 * new one on every read while none is set.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Reflection;
using System;
using System.Linq;
using System.Reflection;

namespace GarmeFen.Core;

[SingleInstance(As = [typeof(IProductInformation)])]
public class ProductInformation : IProductInformation
{
    private static IProductInformation _current;
    public static IProductInformation Current
    {
        get => _current ?? new ProductInformation(new AssemblyBuildTimeProvider());
        set => _current = value;
    }

    public ProductInformation(IAssemblyBuildTimeProvider assemblyBuildTimeProvider)
    {
        var assemblyInfoSource = GetType().Assembly;

        ProductName = assemblyInfoSource.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
        // Requires the assembly to carry an informational version attribute.
        BuildVersion = assemblyInfoSource.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
        // Cuts off any build metadata or prerelease suffix, so 2.5.1+abc and 2.5.1-beta both give
        // Version 2.5.1.
        BuildVersionNumber = new Version(BuildVersion.Split(['+', '-']).First());
        ProductBuildTime = assemblyBuildTimeProvider.BuildTime(assemblyInfoSource);
    }

    public string ProductName { get; }
    public string BuildVersion { get; }
    public Version BuildVersionNumber { get; }
    /// <summary>
    /// Keeps major and minor only, so 2.5.1 shows as 2.5.
    /// </summary>
    public string MarketingVersion => BuildVersionNumber.ToString(2);

    public Version NormalizedMarketingVersionNumber
    {
        get
        {
            // Example: MarketingVersion 2.5 parses with Build and Revision at -1, which are
            // clamped to 0, giving 2.5.0.0.
            var baseVersion = Version.Parse(MarketingVersion);
            return new Version(
                baseVersion.Major,
                baseVersion.Minor,
                NormalizeVersionPart(baseVersion.Build),
                NormalizeVersionPart(baseVersion.Revision)
            );
        }
    }

    private static int NormalizeVersionPart(int versionPart) => Math.Max(versionPart, 0);

    public DateTime ProductBuildTime { get; }
    public int DatabaseVersion => StaticProductInformation.DatabaseVersion;
    public int LicenseVersion => StaticProductInformation.LicenseVersion;
    public int SettingsVersion => StaticProductInformation.SettingsVersion;
    public string ProgramDataSubdirectory  => StaticProductInformation.ProgramDataSubdirectory;
    public Version MinimumSupportedVersion => StaticProductInformation.MinimumSupportedVersion;
    public string CommitHash => StaticProductInformation.CommitHash;
    public Guid DefaultLicenseKey => new("00000000-0000-0000-0000-000000000000");
}
