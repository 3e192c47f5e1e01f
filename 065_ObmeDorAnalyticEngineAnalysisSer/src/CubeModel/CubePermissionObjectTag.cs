using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

/// <summary>
/// A serialisable class representing a CubePermissionObjectTag XMLA complex type.
/// </summary>
/// <remarks>
/// Enables the Analysis Services CubePermissionObjectTag data structure to be serialised using XmlSerializer.
/// Please remember to decorate properties with XmlElement or XmlAttribute to specify whether
/// they should be elements or attributes and in what order they should be serialised,
/// e.g.: [XmlElement(Order = 1)] public int Foo { get; set; }
/// </remarks>
public class CubePermissionObjectTag
{
    /// <summary>
    /// Element names follow the XMLA object reference, so they must not be renamed.
    /// </summary>
    [XmlElement("DatabaseID")]
    public string DatabaseId { get; set; }

    [XmlElement("CubeID")]
    public string CubeId { get; set; }

    /// <summary>
    /// Together with the database and cube ids, identifies one cube permission.
    /// </summary>
    [XmlElement("CubePermissionID")]
    public string CubePermissionId { get; set; }
}
