/*
 * A relationship provider reference that also exposes a table schema and creates a parameter
 * resolver from a pipeline parameters provider.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRemoteRelationshipProviderReference : IRelationshipProviderReference
	{
		IPipelineTableSchema Schema { get; }

		IParameterResolver CreateParameterResolver(IPipelineParametersProvider pipelineParametersProvider);
	}
}
