/*
 * XML shape of the xs:element at the root of a data source view schema. The two msdata flags are
 * backed by nullable fields. An attribute is written only once assigned, even if assigned false,
 * while reading an unassigned flag gives false.
 */
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv
{
	public class DataSourceViewXsElement
	{
		private bool? _isDataSet;

		[XmlAttribute("IsDataSet", Namespace = "urn:schemas-microsoft-com:xml-msdata")]
		public bool IsDataSet
		{
			get => _isDataSet ?? false;
			set => _isDataSet = value;
		}

		public bool ShouldSerializeIsDataSet() => _isDataSet.HasValue;

		private bool? _useCurrentLocale;

		[XmlAttribute("UseCurrentLocale", Namespace = "urn:schemas-microsoft-com:xml-msdata")]
		public bool UseCurrentLocale
		{
			get => _useCurrentLocale ?? false;
			set => _useCurrentLocale = value;
		}

		public bool ShouldSerializeUseCurrentLocale() => _useCurrentLocale.HasValue;

		[XmlAttribute("name")]
		public string Name { get; set; }

		/// <summary>
		/// Order fixes complexType before unique; once one element member has an Order,
		/// XmlSerializer requires it on all of them.
		/// </summary>
		[XmlElement("complexType", Namespace = "http://www.w3.org/2001/XMLSchema", Order = 0)]
		public DataSourceViewXsTableChoiceComplexType ComplexType { get; set; }

		[XmlElement("unique", Namespace = "http://www.w3.org/2001/XMLSchema", Order = 1)]
		public DataSourceViewXsUnique[] Unique { get; set; }
	}
}
