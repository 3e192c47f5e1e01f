/*
 * A set component that points at another set component by Guid, using the resolution and snapshots
 * in ReferenceQueryPart, and that carries its own template instance list. GetReference resolves
 * the target among the supplied parts and casts it to ISetComponent. A missing target throws with
 * the member-specific broken-reference text.
 */
namespace Pelvazo.Query.QueryParts;

[Serializable]
[DebuggerDisplay("ReferenceMember: {Caption} ({ReferenceId.ToString(),nq})")]
[PreviousTypeName("Pelvazo.Olap.Query.ReferenceMember, GarmeFen.Resources")]
public class ReferenceMember : ReferenceQueryPart, ISetComponent, ITemplateAugmentable
{
    public ISetComponent GetReference(IEnumerable<IQueryPart> queryParts) => (ISetComponent)GetBaseReference(queryParts);

    public SerializableUnknownTypeList<TypedTemplateInstance> TemplateInstances
    {
        get => _templateInstances;
        [ForXmlSerializationOnly]
        set => _templateInstances = value ?? new SerializableUnknownTypeList<TypedTemplateInstance>();
    }

    private SerializableUnknownTypeList<TypedTemplateInstance> _templateInstances = [];

    [ForXmlSerializationOnly]
    public ReferenceMember() { }

    public ReferenceMember(ISetComponent reference) : base(reference) { }

    public override T Accept<T>(IQueryPartVisitor<T> visitor) => visitor.ReferenceMember(this);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override string BrokenReferenceText => QueryPartText.Error_BrokenMemberReference;

    /// <summary>
    /// Always false, whatever the referenced member reports.
    /// </summary>
    public bool IsInvalidInSubCube(ICubeDefinition cubeDef) => false;
}
