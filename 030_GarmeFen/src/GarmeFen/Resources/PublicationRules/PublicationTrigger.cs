/*
 * Abstract reason a publication ran, giving a description, trigger captions, the resources whose
 * conditions were met and an optional sender name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GarmeFen.Core.Resources;

#nullable enable
namespace GarmeFen.Resources.PublicationRules
{
    /// <summary>
    /// Each concrete trigger must be listed here for XmlSerializer to round-trip it.
    /// </summary>
    [XmlInclude(typeof(SendNowPublicationTrigger))]
    [XmlInclude(typeof(EventPublicationTrigger))]
    [Serializable]
    public abstract class PublicationTrigger
    {
        public abstract string Description { get; }
        public abstract IReadOnlyCollection<string> TriggerCaptions { get; }
        public abstract IReadOnlyCollection<ResourceReference<Resource>> ConditionsMet { get; }
        public abstract string? SentByUserName { get; }
    }
}
