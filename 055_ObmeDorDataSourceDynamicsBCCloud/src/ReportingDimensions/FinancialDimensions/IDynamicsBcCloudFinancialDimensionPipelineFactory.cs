// Written from its callers (the add-financial-dimensions job factory and the initialize-dimension jobs), like the
// NAV connector's pipeline factory interface.
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions
{
    public interface IDynamicsBcCloudFinancialDimensionPipelineFactory
    {
        /// <summary>
        /// Creates a new pipeline for one dimension on the given data source; use the resolver first to
        /// avoid creating a duplicate.
        /// </summary>
        IPipeline Create(DynamicsBcCloudDimension dimension, IConfiguredDataSource dataSource);
    }
}
