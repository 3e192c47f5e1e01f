/*
 * An immutable pair holding a test evaluation's outcome and its explanatory message.
 */
using System.Runtime.CompilerServices;

namespace GarmeFen.Resources.Events.QueryConditionEvents;

public record QueryConditionTestResult(bool IsConditionMet, string Details);
