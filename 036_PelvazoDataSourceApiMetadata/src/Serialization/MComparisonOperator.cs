/*
 * The serialized counterpart of the two timestamp comparison operators, with the same names and
 * order.
 */
using System.Xml.Serialization;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
    public enum MComparisonOperator
    {
        GreaterThanOrEqualTo,
        GreaterThan
    }
}
