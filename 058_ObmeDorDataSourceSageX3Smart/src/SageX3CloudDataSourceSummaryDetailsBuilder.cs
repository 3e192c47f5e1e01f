/*
 * Builds summary details for Sage X3 data sources delivered as a cloud service. Most of the work
 * is inherited from the base builder, and only the connection-setting rows differ: they come from
 * the "service" settings category. It applies to two package ids, the cloud package and the data
 * hub training package.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.UICore;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.SageX3.Smart
{
    /// <summary>
    /// Summarises a cloud data source of the type that is delivered as a cloud service
    /// </summary>
    public class SageX3CloudDataSourceSummaryDetailsBuilder : SageX3DataSourceSummaryDetailsBuilder
    {
        /// <summary>
        /// The same settings builder is also passed to the base constructor; this copy lets the
        /// override below call it.
        /// </summary>
        private readonly IDataSourceSettingsSummaryBuilder _dataSourceSettingsSummaryBuilder;

        public SageX3CloudDataSourceSummaryDetailsBuilder(
            IDataSourceSettingsSummaryBuilder dataSourceSettingsSummaryBuilder,
            ISageX3FinancialDimensionPipelineResolver financialDimensionPipelineResolver,
            ISageX3Dimensions financialDimensionsProvider
        ) : base(dataSourceSettingsSummaryBuilder, financialDimensionPipelineResolver, financialDimensionsProvider)
        {
            _dataSourceSettingsSummaryBuilder = dataSourceSettingsSummaryBuilder;
        }

        protected override IAsyncEnumerable<Pelvazo.Web.Core.Models.Summaries.SummaryNodes.PropertyRowNode> BuildConnectionSettingSummaries(IConfiguredDataSource resource)
        {
            // Rows are built only from the resource's settings in the "service" category.
            return _dataSourceSettingsSummaryBuilder.BuildFromCategory("service", resource);
        }

        public override IEnumerable<DataSourcePackageId> AppliesTo
        {
            get
            {
                // The iterator yields lazily, so each enumeration of AppliesTo produces these two
                // ids afresh in this order.
                yield return SageX3Packages.SageX3CloudPackageId;
                yield return SageX3Packages.DataHubTrainingPackageId;
            }
        }
    }
}
