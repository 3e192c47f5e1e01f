/*
 * A set given by a raw set expression string, stored unchanged in RawSetExpression and dispatched
 * to the RawSetFilter visitor method.
 */
namespace Pelvazo.Query.QueryParts;

[Serializable]
[PreviousTypeName("Pelvazo.Olap.Query.RawSetFilter, GarmeFen.Resources")]
public class RawSetFilter : BaseSet, IReferenceableSet
{
    public string RawSetExpression { get; set; }

    public RawSetFilter() { }

    public RawSetFilter(string rawSetExpression)
    {
        RawSetExpression = rawSetExpression;
    }

    public override T Accept<T>(IQueryPartVisitor<T> visitor) => visitor.RawSetFilter(this);
}
