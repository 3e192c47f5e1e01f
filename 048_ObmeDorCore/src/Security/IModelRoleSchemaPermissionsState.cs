/*
 * The stored form of schema permissions. Pipelines are kept as ModelRoleSchemaPipelineState and,
 * unlike in the live form, can be added. Init methods load modules and pipelines from whole
 * sequences.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Security
{
	public interface IModelRoleSchemaPermissionsState
	{
		bool AllAccess { get; set; }
		IReadOnlyList<ModuleName> Modules { get; }
		void AddModule(ModuleName module);
		void RemoveModule(ModuleName module);
		void InitModules(IEnumerable<ModuleName> modules);

		IReadOnlyList<ModelRoleSchemaPipelineState> Pipelines { get; }
		void AddPipeline(ModelRoleSchemaPipelineState pipeline);
		void RemovePipeline(System.Guid schemaPipelineId);
		void InitPipelines(IEnumerable<ModelRoleSchemaPipelineState> pipelines);
	}
}
