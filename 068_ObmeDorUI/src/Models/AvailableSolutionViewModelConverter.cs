/*
 * Builds AvailableSolutionViewModel instances from two inputs: a catalog entry with its
 * latest-version metadata, and a locally installed solution. Both ViewModel overloads share the
 * same private helpers. One parses reporting capability names, and a pair of overloads lists data
 * source package ids. The injected services supply icon and help URLs and licence checks. Only
 * catalog entries consult the auto-deploy and permission services. Catalog entries get Released or
 * Testing status from their approval state, while installed solutions are always marked Local.
 */
using ObmeDor.UI.Content.Installed;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using ObmeDor.Core.Source;
using Pelvazo.Primitives;
using Pelvazo.Web.Core;
using GalveDor.Core.ContentModels.V2;
using ObmeDor.UI.Content.Installed;

namespace ObmeDor.UI.Models
{
    /// <summary>
    /// Converts a locally installed solution into a view model.
    /// </summary>
    class AvailableSolutionViewModelConverter : IAvailableSolutionViewModelConverter
    {
        /// <summary>
        /// All services are assigned once in the constructor. The auto-deploy provider, permission
        /// checker, organization and user provider are read only by the catalog overload, to
        /// compute IsAutoDeployOnly.
        /// </summary>
        private ISolutionLicensing _solutionLicensing;
        private IUrlHelperFactory _urlHelperFactory;
        private IDataSourceHelpUrlBuilder _helpUrlBuilder;
        private IAutoDeployableSolutionProvider _autoDeployableSolutionProvider;
        private ISolutionModificationPermissionChecker _solutionModificationPermissionChecker;
        private IOrganization _organization;
        private IUserProvider _userProvider;
        /// <summary>
        /// Initializes an instance of <see cref="AvailableSolutionViewModelConverter"/>
        /// </summary>
        /// <param name="solutionLicensing">Retrieves data source licenses.</param>
        /// <param name="urlHelperFactory">Gets a URL helper object.</param>
        /// <param name="helpUrlBuilder">Gets the help URL builder.</param>
        /// <param name="autoDeployableSolutionProvider">Gets whether the current organization is an auto-deployable one.</param>
        /// <param name="solutionModificationPermissionChecker">Checks whether the user can enable the solution.</param>
        /// <param name="organization">The current organization.</param>
        /// <param name="userProvider">Retrieves the current user.</param>
        public AvailableSolutionViewModelConverter( ISolutionLicensing solutionLicensing, IUrlHelperFactory urlHelperFactory, IDataSourceHelpUrlBuilder helpUrlBuilder, IAutoDeployableSolutionProvider autoDeployableSolutionProvider, ISolutionModificationPermissionChecker solutionModificationPermissionChecker, IOrganization organization, IUserProvider userProvider )
        {
            _solutionLicensing = solutionLicensing;
            _urlHelperFactory = urlHelperFactory;
            _helpUrlBuilder = helpUrlBuilder;
            _autoDeployableSolutionProvider = autoDeployableSolutionProvider;
            _solutionModificationPermissionChecker = solutionModificationPermissionChecker;
            _organization = organization;
            _userProvider = userProvider;
        }

        /// <summary>
        /// Converts a serialized Solution into a view model.
        /// </summary>
        /// <param name="solution">The solution DTO.</param>
        /// <returns>The view model.</returns>
        public AvailableSolutionViewModel ViewModel( ContentWithLatestVersionMetadata solution )
        {
            // Id and the icon action use the latest version's Id, while Key, licensing and
            // auto-deploy checks use the content key. A null FullDescription becomes the empty
            // localizable string's value. Null ReportingCapabilities become an empty sequence.
            // IsAutoDeployOnly is true only when the key is auto-deployable and the current user
            // cannot enable solution editing for the organization, so an auto-deployable solution
            // with a permitted user yields false. ReleaseStatus is Released only for Approved
            // versions; every other approval status maps to Testing.
            var viewModel = new AvailableSolutionViewModel
            {
                Id = solution.LatestVersionMetadata.Id,
                Name = solution.ContentMetadata.Name,
                Key = solution.ContentMetadata.ContentKey,
                IconUrl = _urlHelperFactory.Create().Action( "Icon", "SourceSelection", new { id = solution.LatestVersionMetadata.Id } ),
                FullDescription = ConvertLocalizableString( solution.LatestVersionMetadata.FullDescription ).Value,
                Notes = solution.LatestVersionMetadata.Notes,
                Modules = solution.LatestVersionMetadata.Modules,
                Reporting = ReportingCapabilities( solution.LatestVersionMetadata.ReportingCapabilities ?? Enumerable.Empty<string>() ),
                Version = solution.LatestVersionMetadata.Version,
                SourceVersions = solution.LatestVersionMetadata.SupportedSourceVersions,
                HelpUrl = _helpUrlBuilder.HelpUrl( solution.LatestVersionMetadata.HelpUrl ),
                ReleaseDate = solution.LatestVersionMetadata.ReleaseDate.DateTime,
                DataSourcePackageIds = solution.LatestVersionMetadata.PrimaryDataSource.Maybe( DataSourcePackageIds ).Flatten(),
                IsLicensed = _solutionLicensing.CanView( solution.ContentMetadata.ContentKey, solution.LatestVersionMetadata.RequiresLicense ),
                IsUsableForLiteSolutions = solution.LatestVersionMetadata.RequiresLicense,
                IsAutoDeployOnly = _autoDeployableSolutionProvider.IsAutoDeployableSolution( solution.ContentMetadata.ContentKey )
                                   && !_solutionModificationPermissionChecker.CanEnableSolutionEditing( _organization, _userProvider.User ),
                Publisher = solution.ContentMetadata.Publisher,
                Categories = solution.ContentMetadata.Categories,
                Group = solution.ContentMetadata.Group,
                ReleaseStatus = solution.LatestVersionMetadata.ApprovalStatus == ContentVersionApprovalStatus.Approved ? ReleaseStatus.Released : ReleaseStatus.Testing
            };

            return viewModel;
        }

        /// <summary>
        /// Lazily parses each name case-insensitively, so the returned sequence is re-evaluated on
        /// every enumeration. Names that match no member are skipped instead of throwing. Numeric
        /// strings also parse, because Enum.TryParse accepts them.
        /// </summary>
        private static IEnumerable<SolutionReportingCapabilities> ReportingCapabilities( IEnumerable<string> reportingCapabilities )
        {
            foreach ( var reportingCapability in reportingCapabilities )
            {
                if ( System.Enum.TryParse<SolutionReportingCapabilities>( reportingCapability, true, out var capability ) )
                {
                    yield return capability;
                }
            }
        }

        /// <summary>
        /// Converts a locally installed solution into a view model.
        /// </summary>
        /// <param name="solution">The locally installed solution.</param>
        /// <returns>The view model.</returns>
        public AvailableSolutionViewModel ViewModel( InstalledSolutionContent solution )
        {
            // Unlike the catalog overload, Key is the installed Id as text, and licensing uses
            // ContentSolutionName with the Licensed property. The icon action receives
            // ContentData's Id rather than solution.Id. Reporting capabilities are turned into
            // strings and parsed back, keeping only the names that match
            // SolutionReportingCapabilities. IsUsableForLiteSolutions and IsAutoDeployOnly are
            // fixed at false. Group is left unset. Categories fall back to an empty list when the
            // installed metadata, its content metadata or the categories are null.
            SolutionResource contentData = solution.ContentData;

            var viewModel = new AvailableSolutionViewModel
            {
                Id = solution.Id,
                Name = contentData.Name.Value,
                Key = solution.Id.ToString(),
                IconUrl = _urlHelperFactory.Create().Action( "Icon", "SourceSelection", new { id = contentData.Id } ),
                FullDescription = contentData.Description.Value,
                Notes = contentData.Notes,
                Modules = contentData.Modules,
                Reporting = ReportingCapabilities( contentData.ReportingCapabilities.Select( c => c.ToString() ) ),
                Version = contentData.Version,
                SourceVersions = contentData.SupportedSourceVersions,
                HelpUrl = _helpUrlBuilder.HelpUrl( contentData.HelpUrl ),
                ReleaseDate = contentData.UpdateTime,
                DataSourcePackageIds = contentData.PrimaryDataSource.Maybe( DataSourcePackageIds ).Flatten(),
                IsLicensed = _solutionLicensing.CanView( contentData.ContentSolutionName, contentData.Properties.Licensed ),
                IsUsableForLiteSolutions = false,
                IsAutoDeployOnly = false,
                Publisher = contentData.PublisherName,
                Categories = solution.InstalledContentMetadata?.ContentMetadata?.Categories ?? new List<string>(),
                ReleaseStatus = ReleaseStatus.Local
            };

            return viewModel;
        }

        /// <summary>
        /// Lists the primary package id first, then the compatible packages. For example, PackageId
        /// "a" with compatible packages "b" and "c" gives "a", "b", "c".
        /// </summary>
        private static IEnumerable<string> DataSourcePackageIds( ObmeDor.UI.Resources.DataSourceSummary dataSourceSummary )
        {
            return dataSourceSummary.PackageId.ToEnumerable().Concat( dataSourceSummary.CompatibleDataSourcePackages );
        }

        /// <summary>
        /// Same result as the overload above, for the catalog's DataSourceSummary type from the
        /// other namespace.
        /// </summary>
        private static IEnumerable<string> DataSourcePackageIds( GalveDor.Core.ContentModels.V2.DataSourceSummary dataSourceSummary )
        {
            return dataSourceSummary.PackageId.ToEnumerable().Concat( dataSourceSummary.CompatibleDataSourcePackages );
        }

        /// <summary>
        /// A null input maps to LocalizableString.Empty. Otherwise each culture/value pair is
        /// copied, in order, into a new CultureString array.
        /// </summary>
        private static GarmeFen.Core.Localization.LocalizableString ConvertLocalizableString( GalveDor.Core.ContentModels.V2.LocalizableString serializedLocalizableString ) =>
            serializedLocalizableString is null
                ? GarmeFen.Core.Localization.LocalizableString.Empty
                : new GarmeFen.Core.Localization.LocalizableString { CultureStrings = serializedLocalizableString.CultureStrings.Select( s => new GarmeFen.Core.Localization.CultureString( s.Culture, s.Value ) ).ToArray() };
    }
}
