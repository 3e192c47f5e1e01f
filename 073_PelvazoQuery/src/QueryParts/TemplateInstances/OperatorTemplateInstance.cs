namespace Pelvazo.Query.QueryParts.TemplateInstances;

/// <summary>
/// An operator template instance (e.g. +, %, brackets) between the components of a formula.
/// </summary>
[Serializable]
[DebuggerDisplay("OperatorTemplateInstance: {Name.Value}")]
[PreviousTypeName("Pelvazo.Olap.Query.OperatorTemplateInstance, GarmeFen.Resources")]
public class OperatorTemplateInstance : TypedTemplateInstance, IFormulaComponent
{
    [ForXmlSerializationOnly]
    protected OperatorTemplateInstance() { }

    public OperatorTemplateInstance(ExpressionTemplateInstance templateInstance) : base(templateInstance) { }
}
