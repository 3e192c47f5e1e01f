namespace Pelvazo.Query.QueryParts;

/// <summary>
/// Points at a summary template instance on an axis, as the summary member of one hierarchy of
/// that axis.
/// </summary>
[Serializable]
[DebuggerDisplay("SummaryReferenceMember: {HierarchyUniqueName,nq} ({ReferenceId.ToString(),nq})")]
public class SummaryReferenceMember : ReferenceQueryPart, ISetComponent
{
    public string HierarchyUniqueName { get; set; }

    /// <summary>
    /// The summary template instance this member stands for.
    /// </summary>
    public IQueryPart GetReference(IEnumerable<IQueryPart> queryParts) => GetBaseReference(queryParts);

    [ForXmlSerializationOnly]
    public SummaryReferenceMember() { }

    public SummaryReferenceMember(TypedTemplateInstance summary, string hierarchyUniqueName) : base(summary)
    {
        HierarchyUniqueName = hierarchyUniqueName;
    }

    public override T Accept<T>(IQueryPartVisitor<T> visitor) => visitor.SummaryReferenceMember(this);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected override string BrokenReferenceText => QueryPartText.Error_BrokenMemberReference;

    public bool IsInvalidInSubCube(ICubeDefinition cubeDef) => false;
}
