/*
 * Decimal type; its only wider form is a 35-character string.
 */
namespace ObmeDor.SqlGraph.DataTypes;

public record SqlDecimalDataType : SqlDataType;
