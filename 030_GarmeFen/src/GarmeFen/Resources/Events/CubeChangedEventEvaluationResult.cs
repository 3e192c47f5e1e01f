/*
 * Result of a cube-changed check: the failure reason plus the evaluation and cube action times.
 */
using System;

namespace GarmeFen.Resources.Events;

public class CubeChangedEventEvaluationResult : ConditionResult
{
    public CubeChangedEventEvaluationFailReason FailReason { get; set; }
    public DateTime? LastEvaluationTime { get; set; }
    public DateTime? EvaluationTime { get; set; }
    public DateTime? LastCubeActionTime { get; set; }
}
