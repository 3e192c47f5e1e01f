/*
 * Encodes a name into a valid XML local name with XmlConvert.EncodeLocalName, escaping disallowed
 * characters as _xHHHH_ sequences.
 */
using System.Xml;
using Autofac.AttributeExtensions;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
	[SingleInstance(As = new [] {typeof(IXsdEscaper)})]
	internal class XsdEscaper : IXsdEscaper
	{
		public string Escape(string unescapedName) => XmlConvert.EncodeLocalName(unescapedName);
	}
}
