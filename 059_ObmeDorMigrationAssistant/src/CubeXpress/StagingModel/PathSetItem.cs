/*
 * A segment holding a property name and an id, encoded as the escaped property followed by the
 * escaped id in brackets.
 */
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public class PathSetItem : PathItem
    {
        /// <summary>
        /// The parameterless constructor lets XmlSerializer create the instance before it sets the
        /// attributes.
        /// </summary>
        public PathSetItem() { }
        public PathSetItem(string property, string id)
        {
            Property = property;
            Id = id;
        }

        [XmlAttribute]
        public string Property { get; set; }

        [XmlAttribute]
        public string Id { get; set; }

        public override string EncodedPath
        {
            // Both parts are escaped, so a property or id containing "]" or "$" cannot break the
            // pattern match in ParsePath.
            get { return EncodePathItem(Property) + "[" + EncodePathItem(Id) + "]"; }
        }
    }
}
