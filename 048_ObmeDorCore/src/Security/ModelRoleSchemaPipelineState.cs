using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Security
{
    /// <summary>
    /// Stored state of a pipeline a role's schema permissions include.
    /// </summary>
    public record ModelRoleSchemaPipelineState(Guid Id, IPipelineReferenceState Pipeline);
}
