using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

/// <summary>
/// A serialisable class representing a CubePermission XMLA complex type.
/// </summary>
/// <remarks>
/// Enables the Analysis Services CubePermission data structure to be serialised using XmlSerializer.
/// Please remember to decorate properties with XmlElement or XmlAttribute to specify whether
/// they should be elements or attributes and in what order they should be serialised,
/// e.g.: [XmlElement(Order = 1)] public int Foo { get; set; }
/// </remarks>
public class CubePermissionObjectDefinition
{
    /// <summary>
    /// Wraps a single cube permission as the object definition of an XMLA command.
    /// </summary>
    public CubePermission CubePermission { get; set; }
}
