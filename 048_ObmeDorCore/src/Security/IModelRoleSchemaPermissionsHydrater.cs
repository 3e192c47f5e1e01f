/*
 * Builds live schema permissions from stored state, using the factory for pipeline references.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Security
{
	public interface IModelRoleSchemaPermissionsHydrater
	{
		IModelRoleSchemaPermissions Hydrate(IModelRoleSchemaPermissionsState state, IPipelineReferenceFactory pipelineReferenceFactory);
	}
}
