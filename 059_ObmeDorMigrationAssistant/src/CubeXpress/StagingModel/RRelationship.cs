/*
 * Describes a relationship between two tables given as path references, with a cardinality that
 * defaults to ManyToOne and a list of column mappings. Its caption is simply its Id.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Collections;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public class RRelationship : MajorDatabaseModelObject
    {
        private readonly ModelObjectReference _fromTable = new ModelObjectReference();
        private readonly ModelObjectReference _toTable = new ModelObjectReference();

        private readonly List<RColumnMapping> _columnMapping = new List<RColumnMapping>();

        [XmlIgnore]
        public string Caption
        {
            get { return Id; }
        }

        [XmlAttribute]
        [DefaultValue(Cardinality.ManyToOne)]
        public Cardinality Cardinality { get; set; }

        public ModelObjectReference FromTable 
        { 
            get { return _fromTable; }
            // Copies the incoming path into the existing reference object, so the readonly
            // instance is kept and later changes to value are not seen.
            set { _fromTable.Path = value.Path; } 
        }

        public ModelObjectReference ToTable 
        { 
            get { return _toTable; } 
            set { _toTable.Path = value.Path; } 
        }

        [XmlArray("ColumnMapping")]
        public RColumnMapping[] SerializableColumnMapping
        {
            get { return _columnMapping.ToArray(); }
            // XML reads and writes mappings through this array. Code gets the read-only
            // ColumnMapping view of the same list.
            set { _columnMapping.Init(value); }
        }

        public IReadOnlyList<RColumnMapping> ColumnMapping { get { return _columnMapping; } }
    }
}
