/*
 * Three statuses, with Indeterminate at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SSqlExpressionStatus
    {
        Indeterminate,
        Valid,
        Invalid
    }
}
