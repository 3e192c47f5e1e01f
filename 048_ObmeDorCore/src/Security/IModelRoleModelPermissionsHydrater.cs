/*
 * Builds live model permissions from their stored state, using the given factory to create
 * pipeline references.
 */
using ObmeDor.CubeModel;
using OneOf;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Security
{
	public interface IModelRoleModelPermissionsHydrater
	{
		IModelRoleModelPermissions Hydrate(IModelRoleModelPermissionsState state, IPipelineReferenceFactory pipelineReferenceFactory);
	}
}
