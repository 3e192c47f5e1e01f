/*
 * Holds the settings handed to a data source console process through IConsoleProcessArguments.
 * Every setting is nullable except the exception flag.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using Pelvazo.DataSourceProcess.Startup.Api.Console;

    public class DataSourceProcessArguments : IConsoleProcessArguments
    {
        public string? ServerUri { get; set; }

        public string? DataSourceAssemblyName { get; set; }

        public string? DataSourceRealmId { get; set; }

        public string? LoggingAuthToken { get; set; }

        public string? FolderPath { get; set; }

        public string? MutexName { get; set; }

        /// <summary>
        /// Null means no timeout value was supplied.
        /// </summary>
        public int? Timeout { get; set; }

        public string? DataSourceProcessId { get; set; }

        public string? DataSourceProcessUICulture { get; set; }

        /// <summary>
        /// Defaults to false when it is not set.
        /// </summary>
        public bool ThrowTableUnavailableExceptions { get; set; }
    }
}
