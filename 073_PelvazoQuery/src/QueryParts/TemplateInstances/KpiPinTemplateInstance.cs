/*
 * A template instance for a KPI pin, carrying its pin type and two show-previous flags. It is the
 * target that ReferencePin resolves, and it is never executable.
 */
namespace Pelvazo.Query.QueryParts.TemplateInstances;

[Serializable]
[DebuggerDisplay("{Type}: {Name.Value}")]
[PreviousTypeName("Pelvazo.Olap.Query.KpiPinTemplateInstance, GarmeFen.Resources")]
public class KpiPinTemplateInstance : TypedTemplateInstance
{
    public PinType Type { get; set; }

    public bool ShowPrevious { get; set; }

    public bool ReferenceRequiresShowPrevious { get; set; }

    [ForXmlSerializationOnly]
    protected KpiPinTemplateInstance() { }

    public KpiPinTemplateInstance(ExpressionTemplateInstance templateInstance) : base(templateInstance) { }

    public override bool IsExecutable => false;
}
