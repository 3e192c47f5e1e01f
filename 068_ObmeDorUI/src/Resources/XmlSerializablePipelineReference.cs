/*
 * A plain pipeline reference that pairs a resource id with a name.
 */
using System;

namespace ObmeDor.UI.Resources
{
    public class XmlSerializablePipelineReference
    {
        public Guid ResourceId { get; set; }

        public string Name { get; set; }
    }
}
