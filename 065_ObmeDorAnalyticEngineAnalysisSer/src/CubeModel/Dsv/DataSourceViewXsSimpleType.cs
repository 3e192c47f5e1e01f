/*
 * Wraps a type restriction as xs:simpleType, giving a base type and maximum length.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
	public class DataSourceViewXsSimpleType
	{
		[XmlElement("restriction", Namespace = "http://www.w3.org/2001/XMLSchema", Order = 0)]
		public DataSourceViewXsTypeRestriction Restriction { get; set; }
	}
}
