/*
 * Two logical operators, with And at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SLogicalOperator
    {
        And,
        Or
    }
}
