/*
 * Describes where a cube object reads its data: a source kind plus data source view, table and
 * column IDs. The kind is held as an enum but serialized only through the xsi:type attribute,
 * which TypeAttribute converts in both directions.
 */
using System;
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public class Binding
    {
        [XmlIgnore]
        public BindingType BindingType { get; set; }

        [XmlAttribute(AttributeName = "type", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string TypeAttribute
        {
            get { return BindingType.ToString(); }
            set
            {
                BindingType bindingType;
                // Parsing is case-sensitive, so an attribute whose text matches no enum member
                // name, even by case, throws instead of being silently dropped.
                if (Enum.TryParse(value, false, out bindingType))
                {
                    BindingType = bindingType;
                }
                else
                {
                    throw new ArgumentException("Unable to parse enum value");
                }
            }
        }

        [XmlElement("DataSourceViewID")]
        public string DataSourceViewId { get; set; }

        [XmlElement("TableID")]
        public string TableId { get; set; }

        [XmlElement("ColumnID")]
        public string ColumnId { get; set; }

        public Binding()
        {
            // This must be provided because otherwise it won't be serialized
        }

        public Binding(BindingType bindingType)
        {
            BindingType = bindingType;
        }
    }
}
