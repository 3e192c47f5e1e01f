/*
 * A property-shaped segment that encodes like PathProperty, so ParsePath reads it back as a
 * PathProperty.
 */
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public class PathObjectReference : PathProperty
    {
        public PathObjectReference() { }
        public PathObjectReference(string name) : base(name) { }
    }
}
