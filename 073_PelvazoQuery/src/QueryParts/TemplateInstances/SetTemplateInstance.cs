namespace Pelvazo.Query.QueryParts.TemplateInstances;

/// <summary>
/// A set-typed template instance (a set or calculation set template), standing as a set in a set list.
/// </summary>
[Serializable]
[DebuggerDisplay("SetTemplateInstance: {Name.Value}")]
[PreviousTypeName("Pelvazo.Olap.Query.SetTemplateInstance, GarmeFen.Resources")]
public class SetTemplateInstance : TypedTemplateInstance, ISet
{
    public bool Inline => true;

    [ForXmlSerializationOnly]
    protected SetTemplateInstance() { }

    public SetTemplateInstance(ExpressionTemplateInstance templateInstance) : base(templateInstance) { }

    public override T Accept<T>(IQueryPartVisitor<T> visitor) => visitor.SetTemplate(this);
}
