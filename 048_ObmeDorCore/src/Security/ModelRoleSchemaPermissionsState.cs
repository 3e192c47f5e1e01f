using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.Security;

/// <summary>
/// The stored schema permissions of a model role: all access, or the modules and pipelines granted (no file
/// implemented <see cref="IModelRoleSchemaPermissionsState"/>; written from the interface and 068's
/// ModelRoleSchemaPermissionsConverter). The sequences are read once, when the state is made.
/// </summary>
public class ModelRoleSchemaPermissionsState : IModelRoleSchemaPermissionsState
{
    private List<ModuleName> modules;
    private List<ModelRoleSchemaPipelineState> pipelines;

    public ModelRoleSchemaPermissionsState(bool allAccess, IEnumerable<ModuleName> modules, IEnumerable<ModelRoleSchemaPipelineState> pipelines)
    {
        AllAccess = allAccess;
        this.modules = modules.ToList();
        this.pipelines = pipelines.ToList();
    }

    public bool AllAccess { get; set; }

    public IReadOnlyList<ModuleName> Modules => modules;

    public void AddModule(ModuleName module)
    {
        if (!modules.Contains(module))
        {
            modules.Add(module);
        }
    }

    public void RemoveModule(ModuleName module) => modules.Remove(module);

    public void InitModules(IEnumerable<ModuleName> modules) => this.modules = modules.ToList();

    public IReadOnlyList<ModelRoleSchemaPipelineState> Pipelines => pipelines;

    public void AddPipeline(ModelRoleSchemaPipelineState pipeline) => pipelines.Add(pipeline);

    public void RemovePipeline(Guid schemaPipelineId) => pipelines.RemoveAll(p => p.Id == schemaPipelineId);

    public void InitPipelines(IEnumerable<ModelRoleSchemaPipelineState> pipelines) => this.pipelines = pipelines.ToList();
}
