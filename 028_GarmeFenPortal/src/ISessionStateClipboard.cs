using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The clipboard kept in the session: what was cut or copied is remembered until it is pasted (written from
    /// SessionStateClipboard and its callers).
    /// </summary>
    public interface ISessionStateClipboard
    {
        void Cut(IReadOnlyCollection<Guid> resourceIds);

        void Copy(IReadOnlyCollection<Guid> resourceIds);

        PasteResult Paste(Resource destination, ConflictResolution? conflictResolution = null);

        PasteOperation PendingOperation { get; }
    }
}
