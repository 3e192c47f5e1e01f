using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The current user's cut, copy and paste of resources (written from UserClipboard and its callers).
    /// </summary>
    public interface IUserClipboard
    {
        void Cut(IReadOnlyCollection<Guid> resourceIds);

        void Copy(IReadOnlyCollection<Guid> resourceIds);

        PasteResult Paste(Resource destination, IReadOnlyCollection<Guid> resourceIds, PasteOperation operation, ConflictResolution? conflictResolution);
    }
}
