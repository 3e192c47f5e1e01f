/*
 * Company entry of a data source with a selection flag. The Id getter never returns null: an unset
 * id yields a new empty DataSourceCompanyId on each read. Name falls back on the stored field
 * rather than on that substitute.
 */
using System;
using System.Xml.Serialization;
using Pelvazo.Text;

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources
{
    public class Company
    {
        DataSourceCompanyId _id;

        [XmlIgnore]
        public String Name
        {
            get { return !SerializableName.IsNotEmpty() ? _id.ToStringSafe() : SerializableName; }
            set { SerializableName = value; }
        }

        [XmlAttribute("Name")]
        public String SerializableName { get; set; }

        public DataSourceCompanyId Id
        {
            get { return _id ?? new DataSourceCompanyId(); }
            set { _id = value; }
        }

        [XmlAttribute]
        public bool Selected { get; set; }
    }
}
