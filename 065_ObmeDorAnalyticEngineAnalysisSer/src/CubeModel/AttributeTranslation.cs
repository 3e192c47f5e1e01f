using System.Xml.Serialization;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

/// <summary>
/// A serialisable class representing a AttributeTranslation XMLA complex type.
/// </summary>
/// <remarks>
/// Enables the Analysis Services AttributeTranslation data structure to be serialised using XmlSerializer.
/// Please remember to decorate properties with XmlElement or XmlAttribute to specify whether
/// they should be elements or attributes and in what order they should be serialised,
/// e.g.: [XmlElement(Order = 1)] public int Foo { get; set; }
/// </remarks>
public class AttributeTranslation : Translation
{
    /// <summary>
    /// Column supplying the translated caption for an attribute member.
    /// </summary>
    [XmlElement("CaptionColumn")]
    public DataItem CaptionColumn { get; set; }
}
