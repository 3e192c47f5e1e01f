/*
 * Pairs a source side and a target side. Each side is a column name or a constant value, chosen by
 * its ColumnMappingType, which defaults to Column.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public class RColumnMapping : DatabaseModelObject
    {
        [XmlAttribute]
        public string FromColumnName { get; set; }

        [XmlAttribute]
        public string ToColumnName { get; set; }

        [XmlAttribute]
        [DefaultValue(ColumnMappingType.Column)]
        public ColumnMappingType FromColumnMappingType { get; set; }

        [XmlAttribute]
        [DefaultValue(ColumnMappingType.Column)]
        public ColumnMappingType ToColumnMappingType { get; set; }

        [XmlAttribute]
        [DefaultValue("")]
        public string FromColumnConstantValue { get; set; }

        /// <summary>
        /// Unlike FromColumnConstantValue, the target constant is written as a child element rather
        /// than an attribute.
        /// </summary>
        [XmlElement]
        [DefaultValue("")]
        public string ToColumnConstantValue { get; set; }
    }
}
