/*
 * Integer type; it widens to decimal or to a 20-character string.
 */
namespace ObmeDor.SqlGraph.DataTypes;

public record SqlIntegerDataType : SqlDataType;
