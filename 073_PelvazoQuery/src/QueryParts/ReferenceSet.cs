/*
 * A set that stands for another set identified by Guid. It inherits resolution and dimensionality
 * snapshots from ReferenceQueryPart. GetReference casts the resolved part to ISet, and a missing
 * target throws with the set-specific broken-reference text. Inline is fixed to true, and template
 * instances sit in a list that never becomes null.
 */
namespace Pelvazo.Query.QueryParts;

[Serializable]
[DebuggerDisplay("ReferenceSet: {ReferenceNameSnapshot.Value} ({ReferenceId.ToString(),nq})")]
[PreviousTypeName("Pelvazo.Olap.Query.ReferenceSet, GarmeFen.Resources")]
public class ReferenceSet : ReferenceQueryPart, ISet, ITemplateAugmentable
{
    public bool Inline => true;

    public ISet GetReference(IEnumerable<IQueryPart> queryParts) => (ISet)GetBaseReference(queryParts);

    public SerializableUnknownTypeList<TypedTemplateInstance> TemplateInstances
    {
        get => _templateInstances;
        [ForXmlSerializationOnly]
        set => _templateInstances = value ?? new SerializableUnknownTypeList<TypedTemplateInstance>();
    }

    private SerializableUnknownTypeList<TypedTemplateInstance> _templateInstances = [];

    [ForXmlSerializationOnly]
    public ReferenceSet() { }

    public ReferenceSet(ISet reference) : base(reference) { }

    public override T Accept<T>(IQueryPartVisitor<T> visitor) => visitor.ReferenceSet(this);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override string BrokenReferenceText => QueryPartText.Error_BrokenSetReference;
}
