/*
 * Immutable record pairing a calculated column's name with its expression text.
 */
namespace ObmeDor.MigrationAssistant.CubeModel;

public record CubeModelCalculatedColumnInformation(
    string ColumnName,
    string Expression);
