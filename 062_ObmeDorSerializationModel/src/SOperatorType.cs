/*
 * Thirteen comparison operators numbered by position, from Equal at 0 to In at 12. Equal is the
 * default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SOperatorType
    {
        Equal,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        Contains,
        StartsWith,
        EndsWith,
        HasValue,
        IsNull,
        IsNotNull,
        IsEmpty,
        In
    }
}
