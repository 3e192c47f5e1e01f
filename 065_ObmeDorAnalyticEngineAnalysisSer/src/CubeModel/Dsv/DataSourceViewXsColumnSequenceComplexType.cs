/*
 * xs:complexType holding the sequence of columns for one table in the view's XSD.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
    public class DataSourceViewXsColumnSequenceComplexType
    {
        [XmlElement("sequence", Namespace = "http://www.w3.org/2001/XMLSchema")]
        public DataSourceViewXsColumnSequence Sequence { get; set; }
    }
}
