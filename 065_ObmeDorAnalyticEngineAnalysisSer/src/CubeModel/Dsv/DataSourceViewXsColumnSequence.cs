/*
 * xs:sequence listing the column elements in array order, written directly with no wrapper
 * element.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
    public class DataSourceViewXsColumnSequence
    {
        [XmlElement("element", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public DataSourceViewXsColumnElement[] Elements { get; set; }
    }
}
