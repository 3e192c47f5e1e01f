/*
 * Composite company key made of the owning data source id plus string partition and company ids.
 * The two strings are XML attributes, while the data source id is written as a child element.
 */
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources
{
    public class DataSourceCompanyId
    {
        DataSourceId _dataSourceId;
        public DataSourceId DataSourceId
        {
            get { return _dataSourceId; }
            set { _dataSourceId = value; }
        }

        string _partitionId;
        [XmlAttribute]
        public string PartitionId
        {
            get { return _partitionId; }
            set { _partitionId = value; }
        }

        string _id;
        [XmlAttribute]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
