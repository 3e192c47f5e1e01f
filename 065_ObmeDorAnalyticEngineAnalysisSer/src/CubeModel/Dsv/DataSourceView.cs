/*
 * Named view over a data source: DataSourceID refers to that source's ID, and Schema holds the XSD
 * and diffgram describing the view's tables.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
    [XmlRoot("DataSourceView", Namespace = "http://schemas.microsoft.com/analysisservices/2003/engine")]
    public class DataSourceView : NamedObject
    {
        [XmlElement("DataSourceID")]
        public string DataSourceId { get; set; }

        [XmlElement("Schema")]
        public DataSourceViewSchema Schema { get; set; }
    }
}
