/*
 * Plain data record that QueuedEmailPublication.LogInfo fills for logging one email work item. It
 * holds identifiers, the publication name and persistence flag, trigger captions, the attempt
 * count, and the from and recipient addresses.
 */
using GarmeFen.Core.BackgroundTasks.Queue;
using Pelvazo.Serialization;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GarmeFen.Resources.PublicationRules {
    public class QueuedEmailPublicationLogInfo : IWorkItemLogInfo {
        public string FromAddress { get; set; }
        public string EmailAddress { get; set; }
        public IReadOnlyCollection<string> TriggerCaptions { get; set; }
        public int Attempts { get; set; }

        public Guid PublicationId { get; set; }
        public string PublicationName { get; set; }
        public bool PublicationIsPersisted { get; set; }

        public Guid TaskId { get; set; }
        public Guid ConflictId { get; set; }
    }
}
