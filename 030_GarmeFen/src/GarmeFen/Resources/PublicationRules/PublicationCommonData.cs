/*
 * Carries the data shared across the queued items of one publication run: task, trigger, rule
 * reference, organization and timeout.
 */
using System;
using System.Xml.Serialization;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.PublicationRules
{
    [Serializable]
    public class PublicationCommonData
    {
        public TaskId TaskId { get; set; }

        [XmlIgnore]
        public TimeSpan Timeout { get; set; }

        public PublicationTrigger Trigger { get; set; }

        public ResourceReference<PublicationRule> PublicationReference { get; set; }

        public Guid OrganizationId { get; set; }

        [XmlIgnore]
        public PublicationRule Publication => PublicationReference.ResourceForRead;

        [XmlElement("Timeout")]
        public long TimeoutSerialized
        {
            get { return Timeout.Ticks; }
            set { Timeout = new TimeSpan(value); }
        }
    }
}
