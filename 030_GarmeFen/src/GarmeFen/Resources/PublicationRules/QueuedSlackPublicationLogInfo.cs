/*
 * Plain data record for logging one Slack work item. It has the same identifiers, publication
 * fields, trigger captions and attempt count as the email and folder records, but carries the
 * target Slack channel instead.
 */
using GarmeFen.Core.BackgroundTasks.Queue;
using Pelvazo.Serialization;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GarmeFen.Resources.PublicationRules {
    public class QueuedSlackPublicationLogInfo : IWorkItemLogInfo {
        public IReadOnlyCollection<string> TriggerCaptions { get; set; }
        public int Attempts { get; set; }
        public string Channel { get; set; }

        public Guid PublicationId { get; set; }
        public string PublicationName { get; set; }
        public bool PublicationIsPersisted { get; set; }

        public Guid TaskId { get; set; }
        public Guid ConflictId { get; set; }
    }
}
