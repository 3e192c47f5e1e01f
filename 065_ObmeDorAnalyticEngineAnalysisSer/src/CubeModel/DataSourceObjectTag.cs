using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

/// <summary>
/// A serialisable class representing a DataSourceObjectTag XMLA complex type.
/// </summary>
/// <remarks>
/// Enables the Analysis Services DataSourceObjectTag data structure to be serialised using XmlSerializer.
/// Please remember to decorate properties with XmlElement or XmlAttribute to specify whether
/// they should be elements or attributes and in what order they should be serialised,
/// e.g.: [XmlElement(Order = 1)] public int Foo { get; set; }
/// </remarks>
public class DataSourceObjectTag
{
    [XmlElement("DatabaseID")]
    public string DatabaseId { get; set; }

    /// <summary>
    /// Data source id is resolved within the database given above.
    /// </summary>
    [XmlElement("DataSourceID")]
    public string DataSourceId { get; set; }
}
