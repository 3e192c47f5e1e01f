/*
 * Wraps a single set component so it can be used as a set. The dimensionality lists come from the
 * member when one is present and are new empty lists otherwise. Name, Caption, Description and the
 * two update methods read Member.Value directly, so they require a Member to be set.
 * Dimensionality never requires execution. Visitors reach it through the SetComponentContainerSet
 * visitor method.
 */
namespace Pelvazo.Query.QueryParts;

[Serializable]
[PreviousTypeName("Pelvazo.Olap.Query.SetComponentContainerSet, GarmeFen.Resources")]
[DebuggerDisplay("SetComponentContainerSet: {Member.Value.GetType().Name + \": \" + Member.Value.Caption,nq}")]
public class SetComponentContainerSet : BaseSet
{
    public SerializableUnknownType<ISetComponent> Member { get; set; }

    [ForXmlSerializationOnly]
    public SetComponentContainerSet() { }

    public SetComponentContainerSet(ISetComponent member)
    {
        Member = new(member);
    }

    /// <summary>
    /// Example: with Member null or holding no value, each access returns a new empty list;
    /// otherwise the member's own Dimensionality is returned.
    /// </summary>
    public override List<string> Dimensionality => Member == null || !Member.HasValue ? [] : Member.Value.Dimensionality;

    public override List<string> DynamicDimensionality => Member == null || !Member.HasValue ? [] : Member.Value.DynamicDimensionality;

    public override List<string> CurrentMemberDimensionality => Member == null || !Member.HasValue ? [] : Member.Value.CurrentMemberDimensionality;

    public override LocalizableString Name
    {
        get => Member.Value.Name;
        set
        {
            // With no Member the assignment is silently dropped. The getter, by contrast, needs
            // Member to be set.
            if (Member != null)
                Member.Value.Name = value;
        }
    }

    public override string Caption => Member.Value.Caption;

    public override LocalizableString Description => Member.Value.Description;

    public override bool MustExecuteForDimensionality => false;

    /// <summary>
    /// Name and description updates are forwarded so the member's own values change; this set has
    /// none of its own.
    /// </summary>
    public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts) => Member.Value.UpdateName(cubeDef, queryParts);

    public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts) => Member.Value.UpdateDescription(cubeDef, queryParts);

    public override T Accept<T>(IQueryPartVisitor<T> visitor) => visitor.SetComponentContainerSet(this);
}
