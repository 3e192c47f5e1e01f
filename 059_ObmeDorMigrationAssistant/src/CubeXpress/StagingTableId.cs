/*
 * Value-type key for a staging table: data source group, source schema and source table. Read-only
 * properties serve code, while Serializable twins let XmlSerializer set the private fields, with
 * the group id flattened to a byte attribute. EncodeId turns the three parts into one string key.
 */
using System.Linq;
using System.Xml.Serialization;
using ObmeDor.MigrationAssistant.CubeXpress.Sources;
using Pelvazo.Text;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
    [XmlRoot("StagingTableId")]
    [XmlType("StagingTableId")]
    public struct StagingTableId
    {
        private DataSourceGroupId _dataSourceGroupId;
        [XmlIgnore]
        public DataSourceGroupId DataSourceGroupId
        {
            get { return _dataSourceGroupId; }
        }

        [XmlAttribute("DataSourceGroupId")]
        public byte SerializableDataSourceGroupId
        {
            get { return _dataSourceGroupId.Id; }
            // Setting the byte creates a new DataSourceGroupId rather than changing the shared
            // object, so an earlier copy of the struct keeps its old group id.
            set { _dataSourceGroupId = new DataSourceGroupId { Id = value }; }
        }

        private string _sourceSchemaRef;

        [XmlIgnore]
        public string SourceSchemaRef
        {
            get { return _sourceSchemaRef; }
        }

        [XmlAttribute("SourceSchemaRef")]
        public string SerializableSourceSchemaRef
        {
            get { return SourceSchemaRef; }
            set { _sourceSchemaRef = value; }
        }

        private string _sourceTableRef;

        [XmlIgnore]
        public string SourceTableRef
        {
            get { return _sourceTableRef; }
        }

        [XmlAttribute("SourceTableRef")]
        public string SerializableSourceTableRef
        {
            get { return _sourceTableRef; }
            set { _sourceTableRef = value; }
        }

        static readonly char[] InvalidSourceTableRefChars =
            ".[]".ToArray();

        public string EncodeId()
        {
            return GetId(DataSourceGroupId, SourceSchemaRef, SourceTableRef);
        }

        static string GetId(DataSourceGroupId dataSourceGroupId, string schema, string table)
        {
            // The group id is widened to int before formatting. Null schema or table counts as
            // empty, and both pass through EscapeByDoubling with "@" before being joined with the
            // _@_ separator.
            return ((int)dataSourceGroupId.Id).ToPlainString() + "_@_" + (schema ?? "").EscapeByDoubling("@") + "_@_" + (table ?? "").EscapeByDoubling("@");
        }
    }
}
