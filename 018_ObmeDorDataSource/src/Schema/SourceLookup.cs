namespace ObmeDor.DataSource.Schema;

/// <summary>
/// A lookup the source system offers: follow Relationship to the primary-key table, take the
/// column SourceColumnName there, and name the result after TargetColumn.
/// </summary>
public record SourceLookup(SourceRelationship Relationship, SourceColumnName SourceColumnName, ISourceLookupTarget TargetColumn);
