/*
 * Date-only type; it widens to a zone-less date-time or a 35-character string.
 */
namespace ObmeDor.SqlGraph.DataTypes;

public record SqlDateDataType : SqlDataType;
