/*
 * Log severities, from Verbose (0) up to Fatal (5).
 */
#region


#endregion

namespace Pelvazo.DataSourceProcess.Startup.Api.Dto
{
    public enum ConsoleLogEventLevel
    {
        Verbose,
        Debug,
        Information,
        Warning,
        Error,
        Fatal
    }
}
