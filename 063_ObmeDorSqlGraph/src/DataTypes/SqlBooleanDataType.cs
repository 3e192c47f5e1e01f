/*
 * Boolean type; it widens to integer, decimal or a one-character string.
 */
namespace ObmeDor.SqlGraph.DataTypes;

public record SqlBooleanDataType : SqlDataType;
