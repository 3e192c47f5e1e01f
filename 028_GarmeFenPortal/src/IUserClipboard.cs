using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The user's clipboard of resources: cut and copy check the user's rights and tell the client, paste inserts
    /// (written from UserClipboard and its callers, ClipboardController and SessionStateClipboard).
    /// </summary>
    public interface IUserClipboard
    {
        void Cut(IReadOnlyCollection<Guid> resourceIds);

        void Copy(IReadOnlyCollection<Guid> resourceIds);

        PasteResult Paste(Resource destination, IReadOnlyCollection<Guid> resourceIds, PasteOperation operation,
            ConflictResolution? conflictResolution);
    }

    /// <summary>
    /// The clipboard as the Web Forms folder view uses it: what was cut or copied is kept in session state until
    /// pasted (written from SessionStateClipboard and FolderView/FolderViewOptionProvider).
    /// </summary>
    public interface ISessionStateClipboard
    {
        void Cut(IReadOnlyCollection<Guid> resourceIds);

        void Copy(IReadOnlyCollection<Guid> resourceIds);

        PasteResult Paste(Resource destination, ConflictResolution? conflictResolution = null);

        PasteOperation PendingOperation { get; }
    }
}
