/*
 * Lists the modules and pipelines a role's schema permission covers, plus an all-access flag.
 * Modules are added and removed one at a time; pipelines can only be removed here, by schema
 * pipeline id.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Security
{
	public interface IModelRoleSchemaPermissions
	{
		bool AllAccess { get; set; }
		IReadOnlyList<ModuleName> Modules { get; }
		void AddModule(ModuleName module);
		void RemoveModule(ModuleName module);

		IReadOnlyList<IModelRoleSchemaPipeline> Pipelines { get; }
		void RemovePipeline(System.Guid schemaPipelineId);
	}
}
