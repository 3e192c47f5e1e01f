/*
 * Holds an incremental-load timestamp as raw text, without parsing it.
 */
namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
/// As a record, two instances are equal when their Value strings match exactly.
/// </summary>
public record IncrementalTimestamp(string Value);
