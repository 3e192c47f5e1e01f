using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// What a queued picklist member refresh needs: the model resource, the picklist pipeline and
    /// the refresh timeout. Written from its callers (BackgroundPicklistMemberRefresher queues it
    /// and reads it back in Run).
    /// </summary>
    public record RefreshPicklistMembersConfig(Guid ModelResourceId, IPipeline Pipeline, TimeSpan Timeout);
}
