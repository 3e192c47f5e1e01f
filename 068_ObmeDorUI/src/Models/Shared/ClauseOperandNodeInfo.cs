using ObmeDor.UI.Models.Step.Filter;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Shared;

/// <summary>
/// One version of a clause operand shown by ClauseOperandConflictNode: the operand's value and its kind,
/// as a ClauseOperandNode carries them.
/// </summary>
[UsedInTypeScript]
public record ClauseOperandNodeInfo(string Value, ClauseExpressionType Type);
