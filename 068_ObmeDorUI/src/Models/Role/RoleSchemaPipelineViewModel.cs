/*
 * Read-only UI view of a pipeline link within a role's schema, giving the link's own Id alongside
 * the Id and name of the pipeline it refers to.
 */
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Models.Role;

public class RoleSchemaPipelineViewModel
{
    private readonly IModelRoleSchemaPipeline _schemaPipeline;

    public RoleSchemaPipelineViewModel(IModelRoleSchemaPipeline schemaPipeline)
    {
        _schemaPipeline = schemaPipeline;
    }

    public Guid Id => _schemaPipeline.Id;

    public Guid PipelineId => _schemaPipeline.Pipeline.Id.Value;

    public string Name => _schemaPipeline.Pipeline.Name;
}
