using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.ModelSecurity;

/// <summary>
/// The model's pipelines a role's schema permissions cover: every pipeline with all access; else
/// the pipelines the schema names and those of the modules it names (a pipeline's modules come
/// from IPipelineModulesProvider; none for an untagged pipeline), in the model's order. Tabular models take the same pipelines
/// (the table provider adds their role-playing tables).
/// </summary>
[InstancePerDependency(As = new[] { typeof(IModelRoleSchemaPipelinesResolver) })]
public class ModelRoleSchemaPipelinesResolver : IModelRoleSchemaPipelinesResolver
{
    private readonly IReadOnlyModel model;
    private readonly IPipelineModulesProvider pipelineModulesProvider;

    public ModelRoleSchemaPipelinesResolver(IReadOnlyModel model, IPipelineModulesProvider pipelineModulesProvider)
    {
        this.model = model;
        this.pipelineModulesProvider = pipelineModulesProvider;
    }

    public IReadOnlyList<IPipeline> PipelinesInSchema(IModelRoleSchemaPermissions roleSchemaPermissions)
    {
        if (roleSchemaPermissions.AllAccess)
        {
            return model.AllPipelines.ToList();
        }

        var namedPipelineIds = roleSchemaPermissions.Pipelines.Select(p => p.Pipeline.Id).ToHashSet();
        var modules = roleSchemaPermissions.Modules.ToHashSet();
        return model.AllPipelines
            .Where(p => namedPipelineIds.Contains(p.Id) || (pipelineModulesProvider.Modules(p.Id)?.Any(modules.Contains) ?? false))
            .ToList();
    }

    public IReadOnlyList<IPipeline> PipelinesInSchemaForTabular(IModelRoleSchemaPermissions roleSchemaPermissions)
        => PipelinesInSchema(roleSchemaPermissions);
}
