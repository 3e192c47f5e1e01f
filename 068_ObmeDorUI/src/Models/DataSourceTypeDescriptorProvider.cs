/*
 * Builds data source listings for the UI from the latest package metadata. Each public method
 * first loads license usage for all packages and the filtered package list, then projects each
 * package into descriptors, either one per supported architecture or one for the first
 * architecture only, or into fuller view models whose descriptions are loaded asynchronously.
 * Filtering keeps packages whose license group is visible and drops the XeroPackages.DataSource
 * package unless branding allows it. Every projection indexes license usage by package id, so each
 * visible package needs an entry there.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Polly;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Helper;
using Pelvazo.Primitives;
using Pelvazo.Text;
using Pelvazo.Threading.Tasks;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Models;

/// <summary>
/// Registered as a single shared instance, so its fields hold only injected services and no
/// per-call state.
/// </summary>
[SingleInstance(As = new[] { typeof(IDataSourceTypeDescriptorProvider) })]
public class DataSourceTypeDescriptorProvider : IDataSourceTypeDescriptorProvider
{
    private readonly IDataSourceLicenseUsageProvider _dataSourceLicenseUsageProvider;
    private readonly IContentUrlResolver _contentUrlResolver;
    private readonly ILatestDataSourceMetadataProvider _metadataProvider;
    private readonly IDataSourceTextCollectionProvider _textCollectionProvider;
    private readonly IDataSourceHelpUrlBuilder _helpUrlBuilder;
    private readonly IVisibleContentLicenseGroupChecker _visibleContentLicenseGroupChecker;
    private readonly IBrandingParameters _brandingParameters;
    private readonly ILicenseStore _licenseStore;
    // License group name that IsCDataCreationBlocked compares against, ignoring case.
    private const string CDataLicenseGroup = "CData";

    public DataSourceTypeDescriptorProvider(IDataSourceLicenseUsageProvider dataSourceLicenseUsageProvider,
                                            IContentUrlResolver contentUrlResolver,
                                            ILatestDataSourceMetadataProvider metadataProvider,
                                            IDataSourceTextCollectionProvider textCollectionProvider,
                                            IDataSourceHelpUrlBuilder helpUrlBuilder,
                                            IVisibleContentLicenseGroupChecker visibleContentLicenseGroupChecker,
                                            IBrandingParameters brandingParameters,
                                            ILicenseStore licenseStore)
    {
        _dataSourceLicenseUsageProvider = dataSourceLicenseUsageProvider;
        _contentUrlResolver = contentUrlResolver;
        _metadataProvider = metadataProvider;
        _textCollectionProvider = textCollectionProvider;
        _helpUrlBuilder = helpUrlBuilder;
        _visibleContentLicenseGroupChecker = visibleContentLicenseGroupChecker;
        _brandingParameters = brandingParameters;
        _licenseStore = licenseStore;
    }

    // Yields one descriptor per supported architecture of each package: a package listing X86 and
    // X64 gives two entries, the X86 one named "Name (32 bit)". The projection is lazy, so
    // GetDescriptor and the license lookups run only when the result is enumerated.
    public async Task<IEnumerable<DataSourceTypeDescriptor>> GetDataSourceTypeDescriptors(CancellationToken cancellationToken)
    {
        var licenseUsages = await _dataSourceLicenseUsageProvider.GetAllLicenseUsageAsync(cancellationToken).ConfigureAwait(false);
        var packagesWithMetadata = await FilteredPackagesWithMetadata(cancellationToken).ConfigureAwait(false);
        return packagesWithMetadata.SelectMany(p => p.Metadata.SupportedProcessorArchitectures.Select(a => GetDescriptor(p.Name.Id, p.Metadata, a, licenseUsages[p.Name.Id].IsLicensed)));
    }

    // Starts one async projection per package, so text collections for descriptions load
    // concurrently, and awaits them all through the library's WhenAll helper.
    public async Task<IEnumerable<AvailableDataSourceViewModel>> GetAvailableDataSources(CancellationToken cancellationToken)
    {
        var licenseUsages = await _dataSourceLicenseUsageProvider.GetAllLicenseUsageAsync(cancellationToken).ConfigureAwait(false);
        var packagesWithMetadata = await FilteredPackagesWithMetadata(cancellationToken).ConfigureAwait(false);

        return await Pelvazo.Threading.Tasks.TaskExtensions.WhenAll(packagesWithMetadata.Select(async package =>
                                                            {
                                                                // License usage supplies three fields: IsLicensed,
                                                                // IsLicensedOrInTrialPeriod and
                                                                // TrialPeriodDaysRemaining.
                                                                var licenseUsage = licenseUsages[package.Name.Id];
                                                                 // Missing categories become an empty collection; the
                                                                 // help URL comes from HelpContextId through
                                                                 // HelpUrlGenerator.Url, falling back to the built
                                                                 // HelpUrl when that yields null;
                                                                 // IsConnectionRestricted comes from
                                                                 // CountsTowardsLicense.
                                                                 return new AvailableDataSourceViewModel
                                                                {
                                                                    DataSourcePackageId = package.Name.Id,
                                                                    Categories = package.Metadata.Categories ?? [],
                                                                    Description = await Description(package, cancellationToken).ConfigureAwait(false),
                                                                    Group = package.Metadata.Group,
                                                                    HelpUrl = package.Metadata.HelpContextId.Safe(HelpUrlGenerator.Url) ?? _helpUrlBuilder.HelpUrl(package.Metadata.HelpUrl),
                                                                    IconUrl = DataSourceIconUrl(package.Name.Id),
                                                                    IsGeneric = package.Metadata.IsGeneric,
                                                                    IsConnectionRestricted = CountsTowardsLicense(package),
                                                                    IsLicensed = licenseUsage.IsLicensed,
                                                                    IsLicensedOrInTrialPeriod = licenseUsage.IsLicensedOrInTrialPeriod,
                                                                    TrialPeriodDaysRemaining = licenseUsage.TrialPeriodDaysRemaining,
                                                                    IsCDataCreationBlocked = IsCDataCreationBlocked(package),
                                                                    Name = package.Metadata.Name,
                                                                    SourceVersions = package.Metadata.SupportedVersions,
                                                                    IsBeta = package.Metadata.IsBeta,
                                                                    Version = package.Name.Version.ToString()
                                                                 };
                                                            })).ConfigureAwait(false);
    }

    // With the SimplerDataSourceLicensing switch on, any license level other than Unlicensed
    // counts; with it off, the metadata's Unlicensed flag decides, counting when that flag
    // compares equal to false.
    private static bool CountsTowardsLicense(DataSourcePackageNameWithMetadata package) => ModellerSwitch.SimplerDataSourceLicensing.Enabled
                                                                                           ? package.Metadata.LicenseLevel != LicenseLevel.Unlicensed
                                                                                           : package.Metadata.Unlicensed == false;

    // An empty DescriptionKey gives an empty string without loading the package's text collection;
    // otherwise the key is looked up in the text for the current content culture.
    private async Task<string> Description(DataSourcePackageNameWithMetadata package, CancellationToken cancellationToken) => package.Metadata.DescriptionKey.IsNotEmpty()
                                                                                                     ? (await _textCollectionProvider.GetTextCollectionProvider(package.Name, cancellationToken).ConfigureAwait(false))
                                                                                                         .TextCollection(CurrentCultures.Content)
                                                                                                         .Get(package.Metadata.DescriptionKey)
                                                                                                     : string.Empty;

    // Blocks creation only when both hold: the license group matches the constant, and the
    // metadata's license is not satisfied by the permitted data sources in the stored license.
    private bool IsCDataCreationBlocked(DataSourcePackageNameWithMetadata package) => package.Metadata.LicenseGroup.EqualsIgnoreCase(CDataLicenseGroup) &&
                                                                                      IsCDataDataSourceLicensed(package.Metadata) == false;

    private bool IsCDataDataSourceLicensed(IDataSourceMetadataModel dataSourceMetadata) => dataSourceMetadata.License.IsLicensed(PermittedDataSources());

    // Reads the license on each call; a null permitted list is treated as empty, and names match
    // regardless of case.
    private HashSet<string> PermittedDataSources() => _licenseStore.GetLicense().PermittedDataSources.EmptyIfNull().ToHashSet(StringComparer.OrdinalIgnoreCase);

    // Produces exactly one descriptor per package using its first listed architecture, converted
    // by name; First throws if a package lists no architectures.
    public async Task<IEnumerable<DataSourceTypeDescriptor>> GetDataSourceTypeDescriptorsWithDefaultArchitecture(CancellationToken cancellationToken)
    {
        var licenseUsages = await _dataSourceLicenseUsageProvider.GetAllLicenseUsageAsync(cancellationToken).ConfigureAwait(false);
        var packagesWithMetadata = await FilteredPackagesWithMetadata(cancellationToken).ConfigureAwait(false);
        return packagesWithMetadata.Select(p => GetDescriptor(p.Name.Id,
                                                  p.Metadata,
                                                  p.Metadata.SupportedProcessorArchitectures.First().ConvertByName<SupportedProcessorArchitecture>(),
                                                  licenseUsages[p.Name.Id].IsLicensed));
    }

    // The branding check is an OR, so when UsePelvazoBrandedDataSources is true every visible
    // package passes, and when false only the one package id is removed.
    private async Task<IEnumerable<DataSourcePackageNameWithMetadata>> FilteredPackagesWithMetadata(CancellationToken cancellationToken) => (await _metadataProvider.GetPackagesWithMetadataAsync(cancellationToken)
                                                                                                       .ConfigureAwait(false))
                                                                              .Where(p => _visibleContentLicenseGroupChecker.IsVisible(p.Metadata.LicenseGroup) &&
                                                                                          (_brandingParameters.UsePelvazoBrandedDataSources ||
                                                                                           p.Name.Id != XeroPackages.DataSource));

    // Only " (32 bit)" is appended, for X86, so "Sales" becomes "Sales (32 bit)"; the architecture
    // is mapped into the models enum by member name, and Unlicensed is the inverse of isLicensed.
    private DataSourceTypeDescriptor GetDescriptor(DataSourcePackageId packageId, IDataSourceMetadataModel dataSourceMetadataModel, SupportedProcessorArchitecture architecture, bool isLicensed)
        => new()
        {
            Name = dataSourceMetadataModel.Name + (architecture == SupportedProcessorArchitecture.X86 ? " (32 bit)" : ""),
            Category = dataSourceMetadataModel.Group,
            ProcessorArchitecture = architecture.ConvertByName<Models.DataSource.SupportedProcessorArchitecture>(),                 
            IconUrl = DataSourceIconUrl(packageId),
            Unlicensed = isLicensed == false,
            DataSourcePackageId = packageId
        };

    // Descriptors and view models share this, so each package's icon URL is resolved from the same
    // content path.
    private string DataSourceIconUrl(DataSourcePackageId packageId) => _contentUrlResolver.Create(DataSourceIconContentProvider.ContentPath(packageId));

}
