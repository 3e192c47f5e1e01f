/*
 * A named segment with an optional id, encoded as the escaped name, "$", then the escaped id.
 */
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public class PathProperty : PathItem
    {
        public PathProperty() { }
        public PathProperty(string name)
        {
            Name = name;
        }

        public PathProperty(string name, string id) : this(name)
        {
            Id = id;
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Id { get; set; }

        public override string EncodedPath
        {
            // A null Id still produces a piece: with Name "Col" it encodes as "Col$&Null;", which
            // parses back to a null Id.
            get { return EncodePathItem(Name) + "$" + EncodePathItem(Id); }
        }
    }
}
