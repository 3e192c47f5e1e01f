/*
 * Holds a path of PathItems; XML stores the path only as the PathString attribute, which PathItem
 * encodes and parses.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public class ModelObjectReference
    {
        private List<PathItem> _path = new List<PathItem>();

        [XmlIgnore]
        public IEnumerable<PathItem> Path 
        { 
            get { return _path; } 
            // ToList copies the sequence into a new list, so later changes to the caller's
            // collection are not seen here.
            set { _path = value.ToList(); } 
        }

        [XmlAttribute]
        public string PathString 
        { 
            get { return PathItem.BuildPathString(Path); } 
            // Parsing runs on every set and throws for malformed text, so a bad attribute fails
            // deserialization.
            set { Path = PathItem.ParsePath(value); } 
        }
    }
}
