namespace ObmeDor.UI.Processing
{
    /// <summary>
    /// The outcome of checking this month's processing time against the licensed hours: one of
    /// <see cref="UnrestrictedProcessingTimeEvaluation"/>, <see cref="NotExceedingProcessingTimeEvaluation"/>,
    /// <see cref="WarningProcessingTimeEvaluation"/> or <see cref="BlockedProcessingTimeEvaluation"/>
    /// (see <see cref="ProcessingTimeLimitEvaluationExtensions.Match{T}"/>).
    /// </summary>
    public interface IProcessingTimeLimitEvaluation
    {
    }
}
