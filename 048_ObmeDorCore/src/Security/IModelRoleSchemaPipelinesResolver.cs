/*
 * Resolves the pipelines that a role's schema permissions cover, with a separate variant for the
 * tabular case.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Security
{
	public interface IModelRoleSchemaPipelinesResolver
	{
		IReadOnlyList<IPipeline> PipelinesInSchema(IModelRoleSchemaPermissions roleSchemaPermissions);
		IReadOnlyList<IPipeline> PipelinesInSchemaForTabular(IModelRoleSchemaPermissions roleSchemaPermissions);
	}
}
