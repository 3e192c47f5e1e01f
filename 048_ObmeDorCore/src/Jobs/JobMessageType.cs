/*
 * Severity of a job message: error, warning or information.
 */
namespace ObmeDor.Core.Jobs
{
    public enum JobMessageType
    {
        Error,
        Warning,
        Information
    }
}
