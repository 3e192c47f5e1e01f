/*
 * Describes a staging column: its data type, computed-column settings, key flags and special type.
 * LogicalKey is derived rather than stored. It prefers an explicit override and otherwise falls
 * back to the default primary-key flag.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public class RColumn : MajorDatabaseModelObject
    {
        /// <summary>
        /// Starts empty to match DefaultValue(""), so an unset expression is not written to XML.
        /// </summary>
        private string _computedExpression = string.Empty;

        private ComputedCalcType _computedColumnType;

        private ColumnDataType _dataType = new ColumnDataType();
        
        [XmlAttribute]
        [DefaultValue(ComputedCalcType.NotComputed)]
        public ComputedCalcType ComputedCalcType
        {
            set { _computedColumnType = value; }
            get { return _computedColumnType; }
        }

        [XmlAttribute]
        [DefaultValue("")]
        public string ComputedExpression
        {
            set { _computedExpression = value; }
            get { return _computedExpression; }
        }

        [XmlElement]
        public bool? LogicalKeyOverride { get; set; }

        /// <summary>
        /// Example: with a null override and DefaultPrimaryKey true, the result is true; an
        /// override of false wins and gives false whatever the default.
        /// </summary>
        [XmlIgnore]
        public bool LogicalKey { get { return LogicalKeyOverride ?? DefaultPrimaryKey; } }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool DefaultPrimaryKey { get; set; }

        public int? DefaultPrimaryKeyNo { get; set; }

        /// <summary>
        /// Starts as a new ColumnDataType, but the setter stores null as given.
        /// </summary>
        public ColumnDataType DataType
        {
            set { _dataType = value; }
            get { return _dataType; }
        }

        [XmlAttribute]
        [DefaultValue(SpecialColumnType.Normal)]
        public SpecialColumnType SpecialColumnType { get; set; }
    }
}
