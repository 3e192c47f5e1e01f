/*
 * Wraps the xs:appinfo element of the view's XSD, which carries the table relationships.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
    public class DataSourceViewXsAnnotation
    {
        [XmlElement("appinfo", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public DataSourceViewXsAppInfo AppInfo { get; set; }
    }
}
