/*
 * Contract that builds the expected warehouse table schema from REST settings under the given
 * model process options.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
	public interface IRestResultTableSchemaGenerator
	{
		IWarehouseTableSchema GenerateWarehouseSchema(RestSettings settings, ModelProcessOptions processOptions);
	}
}
