/*
 * Six log severity levels, ordered from Verbose up to Fatal.
 */
namespace Pelvazo.DataSourceProcess.Host.Api.Dto
{
    public enum LogEventLevelDto
    {
        Verbose,
        Debug,
        Information,
        Warning,
        Error,
        Fatal
    }
}
