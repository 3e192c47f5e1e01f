/*
 * A reference to a KPI pin template instance, resolved by Guid through ReferenceQueryPart and cast
 * to KpiPinTemplateInstance. It is never executable.
 */
namespace Pelvazo.Query.QueryParts;

[Serializable]
[PreviousTypeName("Pelvazo.Olap.Query.ReferencePin, GarmeFen.Resources")]
public class ReferencePin : ReferenceQueryPart
{
    public KpiPinTemplateInstance GetReference(IEnumerable<IQueryPart> queryParts) => (KpiPinTemplateInstance)GetBaseReference(queryParts);

    public string ReferenceName
    {
        [ForXmlSerializationOnly]
        get => _referenceName;
        [ForXmlSerializationOnly]
        set => _referenceName = value;
    }

    /// <summary>
    /// Not filled by either constructor; it is plain storage read and written through the property.
    /// </summary>
    private string _referenceName;

    [ForXmlSerializationOnly]
    public ReferencePin() { }

    public ReferencePin(KpiPinTemplateInstance reference) : base(reference) { }

    public override bool IsExecutable => false;

    /// <summary>
    /// Dispatches to the general Reference visitor method rather than a pin-specific one.
    /// </summary>
    public override T Accept<T>(IQueryPartVisitor<T> visitor) => visitor.Reference(this);
    protected override string BrokenReferenceText => QueryPartText.Error_BrokenNeedleReference;
}
