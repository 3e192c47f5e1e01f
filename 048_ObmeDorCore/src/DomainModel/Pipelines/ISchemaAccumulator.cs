/*
 * Combines a list of pipeline table schemas into one accumulated schema.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using System.Collections.Generic;
using DataType = ObmeDor.Core.Relational.DataType;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface ISchemaAccumulator
	{
		IPipelineTableSchema GenerateAccumulatedSchema(IReadOnlyList<IPipelineTableSchema> schemas);
	}
}
