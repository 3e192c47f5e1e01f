/*
 * Immutable record of defaults in which each member, including the nested timestamp-column
 * settings, may be null.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model;

public record SourceLoadDefaultSettings(
    string? CreateColumnName,
    string? ModifiedColumnName,
    SourceIncrementalLoadTimestampColumnSettings? DefaultIncrementalLoadSettings
);
