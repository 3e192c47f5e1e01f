/*
 * Partition of a data source: the owning DataSourceId plus string Id and Key. Lacking
 * XmlAttribute, both strings are written as child elements.
 */
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources
{
    public class Partition
    {
        DataSourceId _dataSourceId;

        public DataSourceId DataSourceId
        {
            get { return _dataSourceId; }
            set { _dataSourceId = value; }
        }

        string _id;

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        string _key;

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
    }
}
