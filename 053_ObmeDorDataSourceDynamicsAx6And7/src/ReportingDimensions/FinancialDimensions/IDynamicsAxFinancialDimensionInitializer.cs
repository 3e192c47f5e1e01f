/*
 * Declares a step that initializes one dimension against an existing pipeline for a data source. T
 * is contravariant, so an initializer for a base dimension type also serves more derived ones.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions
{
    public interface IDynamicsAxFinancialDimensionInitializer<in T> where T : IDynamicsAxDimension
    {
        void InitializeFinancialDimension(
            IConfiguredDataSource dataSource,
            IPipeline dimensionPipeline,
            T dimension);
    }
}
