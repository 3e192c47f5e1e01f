/*
 * Records for a stored preview summary and for a property column definition.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.IncrementalLoad;

public record StoredTablePreviewSummary(string Summary, int? PreviewSize);

public record PropertyColumn(string Name, int? Length = null);
