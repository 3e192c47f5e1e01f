/*
 * Answers whether a dimension's pipeline exists in a read-only model for a data source, finds it,
 * and checks where it comes from.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

public interface IDynamicsNavFinancialDimensionPipelineResolver
{
	bool       IsPipelineCreated(IReadOnlyModel          model,  IConfiguredDataSource dataSource, IDynamicsNavDimension dimension);
	/// <summary>
	/// The return is nullable, so callers must handle the case where no pipeline is found.
	/// </summary>
	IPipeline? FindPipeline     (IReadOnlyModel          model,  IConfiguredDataSource dataSource, IDynamicsNavDimension dimension);
	/// <summary>
	/// Takes a nullable pipeline, so a FindPipeline result can be passed in directly without a null
	/// check.
	/// </summary>
	bool       IsFromDimensionTable(IReadOnlyModel   model, IPipeline? pipeline, IConfiguredDataSource dataSource, IDynamicsNavDimension dimension);
}
