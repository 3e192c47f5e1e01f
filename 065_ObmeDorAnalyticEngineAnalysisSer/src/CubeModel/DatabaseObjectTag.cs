using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

/// <summary>
/// A serialisable class representing a DatabaseObjectTag XMLA complex type.
/// </summary>
/// <remarks>
/// Enables the Analysis Services DatabaseObjectTag data structure to be serialised using XmlSerializer.
/// Please remember to decorate properties with XmlElement or XmlAttribute to specify whether
/// they should be elements or attributes and in what order they should be serialised,
/// e.g.: [XmlElement(Order = 1)] public int Foo { get; set; }
/// </remarks>
public class DatabaseObjectTag
{
    /// <summary>
    /// Serialised as DatabaseID to match the XMLA Object element.
    /// </summary>
    [XmlElement("DatabaseID")]
    public string DatabaseId { get; set; }
}
