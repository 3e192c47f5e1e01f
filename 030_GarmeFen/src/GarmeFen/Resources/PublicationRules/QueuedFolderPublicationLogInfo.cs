/*
 * Plain data record that QueuedFolderPublication.LogInfo fills for logging. It holds identifiers,
 * the publication name and persistence flag, trigger captions, the attempt count, and the
 * destination folder's id and name, which may be empty and null.
 */
using GarmeFen.Core.BackgroundTasks.Queue;
using System;
using System.Collections.Generic;

namespace GarmeFen.Resources.PublicationRules {
    public class QueuedFolderPublicationLogInfo : IWorkItemLogInfo {
        public IReadOnlyCollection<string> TriggerCaptions { get; set; }
        public int Attempts { get; set; }

        public Guid FolderId { get; set; }
        public string FolderName { get; set; }

        public Guid PublicationId { get; set; }
        public string PublicationName { get; set; }
        public bool PublicationIsPersisted { get; set; }

        public Guid TaskId { get; set; }
        public Guid ConflictId { get; set; }
    }
}
