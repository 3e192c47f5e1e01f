using System;
using GarmeFen.Core.Resources.History.Checkpoints;

namespace GarmeFen.Core.Resources.History
{
    /// <summary>
    /// A named checkpoint: a set of resource versions under one root, kept together so they can be
    /// looked at or restored as they stood.
    /// </summary>
    public record CheckpointDetails(
        CheckpointId CheckpointId,
        Guid RootResourceId,
        string Name,
        string Description,
        string CreatedBy,
        DateTimeOffset CreatedTime,
        CheckpointSource Source);

    /// <summary>
    /// A deleted resource as it last stood, with who deleted it and when.
    /// </summary>
    public record DeletedResourceHistoryInfo(Resource Resource, string UserId, DateTimeOffset DeletedTime);
}
