/*
 * Two comparison operators, with GreaterThanOrEqualTo at 0 as the default value.
 */
namespace ObmeDor.SerializationModel;

public enum STimestampComparisonOperator
{
    GreaterThanOrEqualTo,
    GreaterThan
}
