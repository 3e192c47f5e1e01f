/*
 * Evaluates the processing time limit for a given trigger type.
 */
namespace ObmeDor.UI.Processing;

public interface IProcessingTimeLimitEvaluator
{
    IProcessingTimeLimitEvaluation EvaluateProcessingTime(TriggerType triggerType);
}
