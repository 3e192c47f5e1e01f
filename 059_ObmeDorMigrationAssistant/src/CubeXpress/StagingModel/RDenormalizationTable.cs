/*
 * Describes one denormalization step: a relationship path, source and host tables, its columns and
 * nested child tables, so instances form a tree. The Id is computed from the relationship path
 * instead of being stored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public class RDenormalizationTable : MajorModelObject
    {
        private List<string> _relationshipPath = new List<string>();
        private readonly List<RDenormalizationColumn> _columns = new List<RDenormalizationColumn>();
        private readonly List<RDenormalizationTable> _tables = new List<RDenormalizationTable>();

        [XmlAttribute]
        public override string Id
        {
            // Example: a path of "A" then "B" gives Id "A - B". The empty setter means any
            // deserialized Id attribute is dropped and recomputed.
            get { return GetId(RelationshipPath); }
            set { }
        }

        public static string GetId(IEnumerable<string> relationshipPath)
        {
            return relationshipPath.Join(" - ");
        }

        public StagingTableId SourceTable { get; set; }

        public StagingTableId HostTable { get; set; }

        [XmlIgnore]
        public string RelationshipId { get { return RelationshipPath.Last(); } }

        public List<string> RelationshipPath
        {
            get { return _relationshipPath; }
            set { _relationshipPath = value; }
        }

        public List<RDenormalizationColumn> Columns
        {
            get { return _columns; }
            // Calls Init on the existing readonly list instead of replacing the reference that
            // callers may hold.
            set { _columns.Init(value); }
        }

        public List<RDenormalizationTable> Tables
        {
            get { return _tables; }
            set { _tables.Init(value); }
        }
    }
}
