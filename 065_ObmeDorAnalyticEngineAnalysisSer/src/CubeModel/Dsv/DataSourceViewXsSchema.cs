/*
 * Root xs:schema of a data source view, holding its element and annotation.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
	public class DataSourceViewXsSchema
	{
		[XmlAttribute("id")]
		public string Id { get; set; }

		[XmlElement("element", Namespace = "http://www.w3.org/2001/XMLSchema")]
		public DataSourceViewXsElement Element { get; set; }

		[XmlElement("annotation", Namespace = "http://www.w3.org/2001/XMLSchema")]
		public DataSourceViewXsAnnotation Annotation { get; set; }

		/// <summary>
		/// Declares the xs, msdata and msprop prefixes on the root so nested names in those
		/// namespaces use them; the empty pair leaves the default namespace unset.
		/// </summary>
		[XmlNamespaceDeclarations]
		public XmlSerializerNamespaces Namespaces { get; set; } = new(new XmlQualifiedName[]
		{
			new(string.Empty, string.Empty),
			new("xs", "http://www.w3.org/2001/XMLSchema"),
			new("msdata", "urn:schemas-microsoft-com:xml-msdata"),
			new ("msprop", "urn:schemas-microsoft-com:xml-msprop"),
		});
	}
}
