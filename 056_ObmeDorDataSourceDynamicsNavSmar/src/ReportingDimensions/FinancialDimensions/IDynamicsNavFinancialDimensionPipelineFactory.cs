/*
 * Creates a pipeline for one dimension within a configured data source, returning the IPipeline
 * synchronously.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

public interface IDynamicsNavFinancialDimensionPipelineFactory
{
	IPipeline Create(IDynamicsNavDimension dimension, IConfiguredDataSource dataSource);
}
