/*
 * A set component that refers to an external resource through a serializable wrapper. It always
 * reports the measures dimension. Its name comes from the resource only while it has none. Its
 * description is refreshed on every call and is empty when the resource is not usable.
 */
namespace Pelvazo.Query.QueryParts;

[Serializable]
[PreviousTypeName("Pelvazo.Olap.Query.ResourcePart, GarmeFen.Resources")]
public class ResourcePart : SetComponentBase, IResourceReferenceQueryPart
{
    public SerializableUnknownType<IResourceReference> SerializableResourceReference { get; set; } = new();

    public ResourcePart() { }

    public InlineResourceDisplay DisplayType { get; set; }

    public ResourcePart(IResourceReference resource) : this()
        => SerializableResourceReference = new(resource);

    public IResourceReference ResourceReference => SerializableResourceReference.Value;

    /// <summary>
    /// A new one-element list on each access, so changes by callers do not persist.
    /// </summary>
    public override List<string> Dimensionality => ["[Measures]"];

    public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
    {
        if (Name.IsNullOrEmpty())
        {
            Name = ResourceReference.Name.Clone();
        }
    }

    public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
    {
        // Replaced on every call. For an unusable resource it becomes a new empty
        // LocalizableString rather than null.
        Description = ResourceReference.IsUsable ? ResourceReference.ResourceForRead.Description : new LocalizableString();
    }

    public override T Accept<T>(IQueryPartVisitor<T> visitor) => visitor.ResourcePart(this);

    public IEnumerable<IResourceReference> ResourceReferences
    {
        get
        {
            // Yields exactly one element: the single reference this part holds.
            yield return ResourceReference;
        }
    }
}
