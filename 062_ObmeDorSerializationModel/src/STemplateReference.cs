/*
 * Reference to a template resource by Guid, with an optional localizable name and last known
 * state.
 */
using System;

namespace ObmeDor.SerializationModel
{
    public class STemplateReference
    {
        public Guid ResourceId { get; set; }

        public SLocalizableString? Name { get; set; }

        public SLastKnownTemplateReferenceState? LastKnownState { get; set; }
    }
}
