namespace ObmeDor.Core.Jobs
{
    /// <summary>
    /// Tells whether a job failure stops the work or lets it go on.
    /// </summary>
    public enum JobErrorBehavior
    {
        Fail,
        Continue
    }
}
