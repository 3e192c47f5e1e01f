/*
 * Result of evaluating a conditional event. It holds the failure reason and the timestamps and
 * needle and trigger values behind the decision.
 */
using System;

namespace GarmeFen.Resources.Events;

public class ConditionalEventEvaluationResult : ConditionResult
{
    public ConditionalEventEvaluationFailReason FailReason { get; set; }
    public DateTime? EventLastModifiedTime { get; set; }
    public DateTime? KpiLastModifiedTime { get; set; }
    public DateTime? LastEvaluatedTime { get; set; }
    public DateTime? CubeLastProcessedTime { get; set; }
    public string NeedleValue { get; set; }
    public string TriggerPointValue { get; set; }
    public string LastNeedleValue { get; set; }
    public string LastTriggerPointValue { get; set; }
}
