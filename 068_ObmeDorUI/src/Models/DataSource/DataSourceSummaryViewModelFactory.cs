/*
 * Builds a DataSourceSummaryViewModel from a model resource and its resource properties by
 * combining three sources: the inherited resource fields, the license usage of the data source's
 * package, and that package's latest metadata. Create reads the data-source extended properties
 * and populates the base fields through the resource reference factory. It then awaits license
 * usage and copies the identity and state fields. Finally it awaits the metadata to set the
 * capability flags. A missing package leaves only the capability flags unset, and the summary is
 * still returned.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Models;

namespace ObmeDor.UI.Models.DataSource
{
    public class DataSourceSummaryViewModelFactory : IDataSourceSummaryViewModelFactory
    {
        private readonly IResourceReferenceViewModelFactory _baseModelFactory;
        private readonly ILatestDataSourceMetadataProvider _dataSourceMetadataProvider;
        private readonly IDataSourceLicenseUsageProvider _dataSourceLicenseUsageProvider;
        private readonly IDisabledOnConditionConverter _disabledOnConditionConverter;

        public DataSourceSummaryViewModelFactory(
            IResourceReferenceViewModelFactory baseModelFactory,
            ILatestDataSourceMetadataProvider dataSourceMetadataProvider,
            IDataSourceLicenseUsageProvider dataSourceLicenseUsageProvider,
            IDisabledOnConditionConverter disabledOnConditionConverter)
        {
            _baseModelFactory = baseModelFactory;
            _dataSourceMetadataProvider = dataSourceMetadataProvider;
            _dataSourceLicenseUsageProvider = dataSourceLicenseUsageProvider;
            _disabledOnConditionConverter = disabledOnConditionConverter;
        }

        public async Task<DataSourceSummaryViewModel> Create(IModelResource modelResource,
            ResourceProperties resourceProperties, CancellationToken cancellationToken)
        {
            // The extended properties are read as DataSourceResourceProperties, and their
            // PackageId keys both the license lookup and the metadata lookup below.
            var extendedProperties = ResourcePropertiesHelper.OfTypeOrDefault<DataSourceResourceProperties>(resourceProperties.ExtendedProperties);
            var packageId = new DataSourcePackageId(extendedProperties.PackageId);

            var dataSourceSummary = new DataSourceSummaryViewModel();
            // The inherited resource fields are filled on the same instance before the data-source
            // fields are added to it.
            _baseModelFactory.Populate(dataSourceSummary, resourceProperties);

            // ConfigureAwait(false) lets the continuation run without the caller's synchronization
            // context, and both awaits in this method use it.
            var licenseUsage = await _dataSourceLicenseUsageProvider.GetLicenseUsage(packageId, cancellationToken)
                .ConfigureAwait(false);

            var userDisabled = extendedProperties.UserDisabled;

            dataSourceSummary.Id = extendedProperties.DataSourceId;
            dataSourceSummary.ParentId = resourceProperties.Parent.Id;
            dataSourceSummary.ModelResourceId = modelResource.Id;
            dataSourceSummary.GatewayId = extendedProperties.DataGatewayId;
            dataSourceSummary.IsOffline = extendedProperties.IsOffline;
            dataSourceSummary.ShouldDisplaySchema = extendedProperties.ShouldDisplaySchema;
            dataSourceSummary.Code = extendedProperties.DataSourceCode;
            dataSourceSummary.DataSourcePackageId = packageId;
            dataSourceSummary.IsLicensed = licenseUsage.IsLicensed;
            dataSourceSummary.IsLicensedOrInTrialPeriod = licenseUsage.IsLicensedOrInTrialPeriod;
            dataSourceSummary.TrialPeriodDaysRemaining = licenseUsage.TrialPeriodDaysRemaining;
            dataSourceSummary.UserDisabled = userDisabled;
            // Enabled is derived rather than copied: DataSourceEnabled combines the
            // license-or-trial flag with the user's own disable flag.
            dataSourceSummary.Enabled = DataSourceEnabled.IsEnabled(licenseUsage.IsLicensedOrInTrialPeriod, userDisabled);
            // Only DataSourcePackageNotFoundException is swallowed. In that case IsQueryable,
            // SourceQueryOptions, HasTableDescriptions and HasCompanies keep their default values,
            // and the license and state fields set above stay as they are. Any other failure,
            // including cancellation, propagates to the caller.
            try
            {
                var dataSourceMetadata = await _dataSourceMetadataProvider.GetMetadataAsync(packageId, cancellationToken)
                    .ConfigureAwait(false);
                // The metadata's IsQueryable is optional, so the flag is true only when it holds a
                // value. The Select below maps that value into SourceQueryOptions, converting each
                // DisableOn condition and keeping IsDeprecated.
                dataSourceSummary.IsQueryable = dataSourceMetadata.Capabilities.IsQueryable.Any();
                dataSourceSummary.SourceQueryOptions = dataSourceMetadata.Capabilities.IsQueryable.Select(q =>
                    new SourceQueryOptions(q.DisableOn.Select(_disabledOnConditionConverter.Convert), q.IsDeprecated));
                dataSourceSummary.HasTableDescriptions = dataSourceMetadata.Capabilities.TableDescriptions.HasTableDescriptions;

                // Checks only that company options are present, not what they contain.
                dataSourceSummary.HasCompanies = dataSourceMetadata.Capabilities.CompanyOptions != null;
            }
            catch (DataSourcePackageNotFoundException)
            {
            }

            return dataSourceSummary;
        }
    }
}
