using System;

namespace ObmeDor.Core.IncrementalLoad;

/// <summary>Configure a window of time to retain loaded data.</summary>
public record ActiveRange(
	string ColumnName,
	ActiveRangeSpan Span
)
{
}
