namespace ObmeDor.Core.Jobs
{
    /// <summary>
    /// Tells whether a job failure stops the work or lets it go on.
    /// </summary>
    public enum JobErrorBehavior
    {
        Fail,
        Continue,
        // Other-version names of the two behaviours (callers in 068).
        FailAndDontRunRemainingJobs = Fail,
        TerminateAndBubbleException = Fail,
        RunParentsThenThrow = Fail,
        Skip = Continue,
        LogAndContinue = Continue,
        AlwaysContinue = Continue
    }
}
