namespace Pelvazo.Query.QueryParts.TemplateInstances;

/// <summary>
/// A member-typed template instance, standing as one member in a set or tuple.
/// </summary>
[Serializable]
[DebuggerDisplay("MemberTemplateInstance: {Name.Value}")]
[PreviousTypeName("Pelvazo.Olap.Query.MemberTemplateInstance, GarmeFen.Resources")]
public class MemberTemplateInstance : TypedTemplateInstance, IMember
{
    [ForXmlSerializationOnly]
    protected MemberTemplateInstance() { }

    public MemberTemplateInstance(ExpressionTemplateInstance templateInstance) : base(templateInstance) { }

    public bool IsInvalidInSubCube(ICubeDefinition cubeDef) => false;

    public override T Accept<T>(IQueryPartVisitor<T> visitor) => visitor.MemberTemplate(this);
}
