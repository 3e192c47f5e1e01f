/*
 * Wraps a core ProcessResult in an immutable response record.
 */
using ObmeDor.Core;

namespace ObmeDor.UI.ExcelAddIn;


/// <summary>
/// Positional record, so equality compares the wrapped Result.
/// </summary>
public record ProcessResultResponse (ProcessResult Result);
