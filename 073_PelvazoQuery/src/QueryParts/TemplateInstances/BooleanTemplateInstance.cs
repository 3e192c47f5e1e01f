/*
 * A typed template instance usable as a formula component, built from an
 * ExpressionTemplateInstance. It always reports the measures dimension and never needs execution
 * to determine dimensionality.
 */
namespace Pelvazo.Query.QueryParts.TemplateInstances;

[Serializable]
[DebuggerDisplay("BooleanTemplateInstance: {Name.Value}")]
[PreviousTypeName("Pelvazo.Olap.Query.BooleanTemplateInstance, GarmeFen.Resources")]
public class BooleanTemplateInstance : TypedTemplateInstance, IFormulaComponent
{
    public override List<string> Dimensionality => ["[Measures]"];

    public override bool MustExecuteForDimensionality => false;

    [ForXmlSerializationOnly]
    protected BooleanTemplateInstance() { }

    public BooleanTemplateInstance(ExpressionTemplateInstance templateInstance) : base(templateInstance) { }
}
