/*
 * Describes a publication fired by one or more event resources, exposing those resources as the
 * trigger's met conditions; it reports no sending user.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Text;

#nullable enable
namespace GarmeFen.Resources.PublicationRules
{
    public class EventPublicationTrigger : PublicationTrigger
    {
        public required List<ResourceReference<Resource>> TriggeringEvents { get; set; }

        /// <summary>
        /// Name and folder path come from the resolved resources, whereas TriggerCaptions takes
        /// default-culture names straight from the references.
        /// </summary>
        public override string Description => TriggeringEventResources
            .Select(c => $"{c.Name.Value} ({c.FolderPath})")
            .Join(", ");

        public override IReadOnlyCollection<string> TriggerCaptions =>
            TriggeringEvents.Select(e => e.Name.DefaultCultureValue).ToList();

        public override IReadOnlyCollection<ResourceReference<Resource>> ConditionsMet => TriggeringEvents;

        public override string? SentByUserName => null;

        private IEnumerable<Resource> TriggeringEventResources => TriggeringEvents.Select(rr => rr.ResourceForRead).NotNull();
    }
}
