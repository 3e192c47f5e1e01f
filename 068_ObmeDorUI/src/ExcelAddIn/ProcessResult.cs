namespace ObmeDor.UI.ExcelAddIn
{
    /// <summary>
    /// How a process requested from Excel ended (written from ProcessQueryApiController's answers).
    /// </summary>
    public enum ProcessResult
    {
        Completed,
        TimedOut,
        NoModel,
        UnsupportedModel,
        TooManyRows
    }
}
