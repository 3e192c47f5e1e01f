namespace Pelvazo.Query.QueryParts.TemplateInstances;

/// <summary>
/// A numeric-typed template instance (a numeric or summary template): a value inside a formula,
/// with its own calculation order when one is set.
/// </summary>
[Serializable]
[DebuggerDisplay("NumericTemplateInstance: {Name.Value}")]
[PreviousTypeName("Pelvazo.Olap.Query.NumericTemplateInstance, GarmeFen.Resources")]
public class NumericTemplateInstance : TypedTemplateInstance, IFormulaComponent
{
    /// <summary>
    /// 0 means unset: the template's own order applies.
    /// </summary>
    public uint CalculationOrder { get; set; }

    /// <summary>
    /// The order set on this instance, else the template's, else null when neither is set.
    /// </summary>
    [XmlIgnore]
    public uint? ResultingCalculationOrder =>
        CalculationOrder > 0 ? CalculationOrder
        : TemplateInstance?.CalculationOrder > 0 ? TemplateInstance.CalculationOrder
        : null;

    /// <summary>
    /// Set by 028's set-list drop handler while a dropped hierarchy fills the template's fields, so the
    /// dimensionality it has just cleared is not worked out again from them in the meantime.
    /// </summary>
    [XmlIgnore]
    public bool SuppressDimensionalityCalculation { get; set; }

    [ForXmlSerializationOnly]
    protected NumericTemplateInstance() { }

    public NumericTemplateInstance(ExpressionTemplateInstance templateInstance) : base(templateInstance) { }

    public override T Accept<T>(IQueryPartVisitor<T> visitor) => visitor.NumericTemplate(this);
}
