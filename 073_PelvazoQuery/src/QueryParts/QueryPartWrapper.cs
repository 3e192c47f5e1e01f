/*
 * Lets any IQueryPart, held in QueryPart, stand where a set, member, set component or formula
 * component is expected. Almost every interface member returns a fixed neutral value: null name
 * and caption, empty dimensionality lists, not executable, not renamable. Name and description
 * updates do nothing. Visitors reach it through the QueryPartWrapper visitor method. XML writing
 * emits only a warning log entry. XML reading only advances the reader, so a deserialized wrapper
 * keeps a null QueryPart.
 */
using Serilog;

namespace Pelvazo.Query.QueryParts;

[Serializable]
public class QueryPartWrapper : ISet, ITemplateAugmentable, IQueryPart, IMember, ISetComponent, IFormulaComponent, IXmlSerializable
{
    public bool Inline => true;
    public bool ImplicitlyReferenced { get; set; }
    public bool IsSlicerParameter { get; set; }

    public bool IsCubeConcept => false;

    public System.Guid SlicerUniqueId { get; set; }

    public SerializableUnknownTypeList<TypedTemplateInstance> TemplateInstances
    {
        get => _templateInstances;
        [ForXmlSerializationOnly]
        set => _templateInstances = value ?? new SerializableUnknownTypeList<TypedTemplateInstance>();
    }

    private SerializableUnknownTypeList<TypedTemplateInstance> _templateInstances = [];

    public LocalizableString Name
    {
        get => null;
        // Assignments are discarded, so the getter keeps returning null.
        set { }
    }

    public LocalizableString Description
    {
        get => null;
        set { }
    }

    public bool IsRenamable => false;

    public string Caption => null;

    /// <summary>
    /// Each access builds a new empty list, so anything a caller adds to it is lost.
    /// </summary>
    public List<string> Dimensionality => [];

    public List<string> CurrentMemberDimensionality => [];

    public List<string> DynamicDimensionality => [];

    public bool DimensionalityPercolated { get; set; }

    public bool IsExecutable => false;
    public bool MustExecuteForDimensionality => false;

    public bool? IsValid { get; set; }

    public virtual System.Guid Guid { get; set; }

    public void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts) { }

    public void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts) { }

    /// <summary>
    /// A new empty dictionary on every access, so entries written by callers do not persist.
    /// </summary>
    public IDictionary<string, object> ExtendedProperties => new Dictionary<string, object>(0);

    public IQueryPart QueryPart { get; private set; }

    public QueryPartWrapper() { }

    public QueryPartWrapper(IQueryPart queryPart)
    {
        QueryPart = queryPart;
    }

    public virtual bool MissingResources => false;

    public T Accept<T>(IQueryPartVisitor<T> visitor) => visitor.QueryPartWrapper(this);

    public XmlSchema GetSchema() => null;

    public void ReadXml(XmlReader reader)
    {
        // Consumes only the current node and reads none of its content.
        reader.Read();
    }

    public void WriteXml(XmlWriter writer)
    {
        Log.Warning("Serializing QueryPartWrapper");
    }

    public bool IsInvalidInSubCube(ICubeDefinition cubeDef) => false;
}
