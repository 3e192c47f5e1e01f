using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// Finds and judges the pipelines made for Business Central financial dimensions.
    /// </summary>
    public interface IDynamicsBcCloudFinancialDimensionPipelineResolver
    {
        /// <summary>
        /// True when a pipeline for this dimension and data source already exists in the model.
        /// </summary>
        bool IsPipelineCreated(IReadOnlyModel model, IConfiguredDataSource dataSource, DynamicsBcCloudDimension dimension);

        /// <summary>
        /// True when the pipeline was built from this dimension's table of this data source.
        /// </summary>
        bool IsFromDimensionTable(IPipeline pipeline, IConfiguredDataSource dataSource, DynamicsBcCloudDimension dimension);
    }
}
