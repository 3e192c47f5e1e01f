/*
 * How a source timestamp is compared: greater than or equal to, or strictly greater than.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public enum SourceTimestampComparisonOperator
    {
        GreaterThanOrEqualTo,
        GreaterThan,
    }
}
