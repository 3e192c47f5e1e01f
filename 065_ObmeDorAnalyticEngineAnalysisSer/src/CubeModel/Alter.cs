using System.Xml;
using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

/// <summary>
/// A serialisable class representing a Alter XMLA complex type.
/// </summary>
/// <remarks>
/// Enables the Analysis Services Alter data structure to be serialised using XmlSerializer.
/// Please remember to decorate properties with XmlElement or XmlAttribute to specify whether
/// they should be elements or attributes and in what order they should be serialised,
/// e.g.: [XmlElement(Order = 1)] public int Foo { get; set; }
/// </remarks>
public abstract class Alter
{
    /// <summary>
    /// Full expansion and allow-create by default, so the alter replaces the whole object and
    /// creates it if absent.
    /// </summary>
    [XmlAttribute]
    public ObjectExpansion ObjectExpansion { get; set; } = ObjectExpansion.ExpandFull;

    [XmlAttribute]
    public bool AllowCreate { get; set; } = true;

    /// <summary>
    /// Declares the engine namespace as the default, so elements serialise without a prefix.
    /// </summary>
    [XmlNamespaceDeclarations]
    public XmlSerializerNamespaces Namespaces { get; set; } =
        new XmlSerializerNamespaces(new[] { new XmlQualifiedName(string.Empty, "http://schemas.microsoft.com/analysisservices/2003/engine") });
}

/// <summary>
/// A serialisable class representing a Alter XMLA complex type.
/// </summary>
/// <remarks>
/// Enables the Analysis Services Alter data structure to be serialised using XmlSerializer.
/// Please remember to decorate properties with XmlElement or XmlAttribute to specify whether
/// they should be elements or attributes and in what order they should be serialised,
/// e.g.: [XmlElement(Order = 1)] public int Foo { get; set; }
/// </remarks>
[XmlRoot("Alter", IsNullable = false, Namespace = "http://schemas.microsoft.com/analysisservices/2003/engine")]
public class DatabaseAlter : Alter
{
    /// <summary>
    /// Serialised as Object, the XMLA element that names the target of the alter.
    /// </summary>
    [XmlElement(ElementName = "Object")]
    public DatabaseObjectTag ObjectTag { get; set; }

    public DatabaseObjectDefinition ObjectDefinition { get; set; }
}

/// <summary>
/// A serialisable class representing a Alter XMLA complex type.
/// </summary>
/// <remarks>
/// Enables the Analysis Services Alter data structure to be serialised using XmlSerializer.
/// Please remember to decorate properties with XmlElement or XmlAttribute to specify whether
/// they should be elements or attributes and in what order they should be serialised,
/// e.g.: [XmlElement(Order = 1)] public int Foo { get; set; }
/// </remarks>
[XmlRoot("Alter", IsNullable = false, Namespace = "http://schemas.microsoft.com/analysisservices/2003/engine")]
public class DataSourceAlter : Alter
{
    /// <summary>
    /// Names the target data source by database id and data source id.
    /// </summary>
    [XmlElement(ElementName = "Object")]
    public DataSourceObjectTag ObjectTag { get; set; }

    public DataSourceObjectDefinition ObjectDefinition { get; set; }
}
