/*
 * Result kind of an operator: None (0), Numeric or Boolean.
 */
namespace Pelvazo.Query.QueryParts
{
    public enum OperatorType
    {
        None,
        Numeric,
        Boolean
    }
}
