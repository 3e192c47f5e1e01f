/*
 * Named group of data sources. Because DataSource is abstract, XML goes through
 * SerializableUnknownTypeList: it wraps the current list on write, and on read its value is handed
 * to the DataSources setter, which calls Init on the readonly list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Pelvazo.Collections;
using Pelvazo.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources
{
    public class DataSourceGroup
    {
        public DataSourceGroupId Id { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        readonly List<DataSource> _dataSources = new List<DataSource>();
        [XmlIgnore]
        public IEnumerable<DataSource> DataSources
        {
            get { return _dataSources; }
            set { _dataSources.Init(value); }
        }

        [XmlElement("DataSources")]
        public SerializableUnknownTypeList<DataSource> SerializableDataSources
        {
            get { return new SerializableUnknownTypeList<DataSource>(DataSources); }
            set { DataSources = value; }
        }
    }
}
