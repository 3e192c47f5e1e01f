/*
 * Reads and updates UserPicklist entries scoped to a model resource id; a single picklist is found
 * by source pipeline id within that model.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Persistence
{
    public interface IPicklistRepository
    {
        IReadOnlyList<UserPicklist> GetPicklists(Guid modelResourceId);
        UserPicklist GetPicklist(Guid sourcePipelineId, Guid modelResourceId);
        void UpdatePicklist(Guid modelId, UserPicklist userPicklist);
    }
}
