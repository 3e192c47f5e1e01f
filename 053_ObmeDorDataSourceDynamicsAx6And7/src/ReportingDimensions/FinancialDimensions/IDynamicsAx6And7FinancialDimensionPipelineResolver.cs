/*
 * Declares lookups keyed on a configured data source and a dimension. FindPipeline returns the
 * matching IPipeline, and IsPipelineCreated reports whether such a pipeline has been created.
 */
using Pelvazo.FeatureSwitching;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions
{
    public interface IDynamicsAx6And7FinancialDimensionPipelineResolver
    {
        IPipeline FindPipeline(IConfiguredDataSource dataSource, IDynamicsAxDimension dimension);
        bool IsPipelineCreated(IConfiguredDataSource dataSource, IDynamicsAxDimension dimension);
    }
}
