/*
 * Yields IColumn values for a given pipeline as an IEnumerable, so callers should not assume a
 * materialized list.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions.DimensionLookupPipeline;

using System.Collections.Generic;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

public interface IDynamicsNavDimensionLookupPipelineKeysProvider
{
	IEnumerable<IColumn> Get(IPipeline pipeline);
}
