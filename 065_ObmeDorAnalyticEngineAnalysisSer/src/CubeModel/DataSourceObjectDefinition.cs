namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

/// <summary>
/// A serialisable class representing a DataSource XMLA complex type.
/// </summary>
/// <remarks>
/// Enables the Analysis Services DataSource data structure to be serialised using XmlSerializer.
/// Please remember to decorate properties with XmlElement or XmlAttribute to specify whether
/// they should be elements or attributes and in what order they should be serialised,
/// e.g.: [XmlElement(Order = 1)] public int Foo { get; set; }
/// </remarks>
public class DataSourceObjectDefinition
{
    /// <summary>
    /// Wraps a single data source as the object definition of an XMLA command.
    /// </summary>
    public DataSource DataSource { get; set; }
}
