/*
 * Describes a staging column's SQL type, maximum length, numeric precision and scale. Code reads
 * these values through get-only properties. XmlSerializer fills the same backing fields through
 * paired Serialized properties, which map to attributes that carry the plain names.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using Pelvazo.Attributes;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public class ColumnDataType
    {
        private SqlDataType _sqlDataType;

        private int _maximumLength;
        
        private int _numericPrecision;
        
        private int _numericScale;

        #region Immutable
        /// <summary>
        /// These get-only views share their backing fields with the serialization properties, so
        /// after deserialization they return the loaded values.
        /// </summary>
        public SqlDataType SqlDataType { get { return _sqlDataType; } }
        public int MaximumLength { get { return _maximumLength; } }
        public int NumericPrecision { get { return _numericPrecision; } }
        public int NumericScale { get { return _numericScale; } }
        #endregion

        #region Serialization

        /// <summary>
        /// Setting this property writes the same field that SqlDataType returns.
        /// </summary>
        [XmlAttribute(AttributeName = "SqlDataType")]
        public SqlDataType SerializedDataType { get { return _sqlDataType; } set { _sqlDataType = value; } }

        /// <summary>
        /// DefaultValue(0) makes XmlSerializer leave the attribute out when the value is 0. Reading
        /// a document without the attribute leaves the field at 0, so the round trip keeps the
        /// value.
        /// </summary>
        [XmlAttribute(AttributeName = "MaximumLength")]
        [DefaultValue(0)]
        public int SerializedMaximumLength { get { return _maximumLength; } set { _maximumLength = value; } }

        [XmlAttribute(AttributeName = "NumericPrecision")]
        [DefaultValue(0)]
        public int SerializedNumericPrecision
        {
            [ForXmlSerializationOnly]
            get { return _numericPrecision; }
            [ForXmlSerializationOnly]
            set { _numericPrecision = value; }
        }

        [XmlAttribute(AttributeName = "NumericScale")]
        [DefaultValue(0)]
        public int SerializedNumericScale
        {
            [ForXmlSerializationOnly]
            get { return _numericScale; }
            [ForXmlSerializationOnly]
            set { _numericScale = value; }
        }
        #endregion
    }
}
