using System;

namespace GarmeFen.Core.Resources.DataSources;

#nullable enable

/// <summary>
/// Resolves the effective cube connection for a model server.
/// </summary>
public interface IModelCubeConnectionResolver
{
	/// <summary>
	/// Resolves model information for a model resource.
	/// </summary>
	/// <param name="modelResourceId">The resource identifier of the model.</param>
	/// <returns>Resolved model information for the model resource.</returns>
	ModelCubeConnectionInfo ResolveModelCube(Guid modelResourceId);
}
