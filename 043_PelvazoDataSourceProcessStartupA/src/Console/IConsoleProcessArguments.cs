/*
 * Command-line options of the data source process, bound through the CommandLine library's Option
 * attributes; each option has a one-letter short name and a long name, and a required option
 * missing from the arguments makes parsing fail.
 */
#region

using CommandLine;

#endregion

namespace Pelvazo.DataSourceProcess.Startup.Api.Console
{
    public interface IConsoleProcessArguments
    {
        /// <summary>
        /// Not marked Required, so it may be left off the command line.
        /// </summary>
        [Option('u', "serverUri",
            HelpText =
                "Full url to the PELVAZO BI routing server E.g. -serverUri ws://127.0.0.1:80/ws")]
        string ServerUri { get; set; }

        [Option('d', "datasourceassemblyname", Required = true,
            HelpText = "The name of the data source assembly which is located in the folderpath")]
        string DataSourceAssemblyName { get; set; }

        [Option('i', "datasourcerealmid", Required = true, HelpText = "Data source realm ID")]
        string DataSourceRealmId { get; set; }

        [Option('l', "loggingauthtoken", Required = true, HelpText = "Token for logging channel")]
        string LoggingAuthToken { get; set; }

        [Option('f', "folderpath", Required = true, HelpText = "Data source assemblies folder path")]
        string FolderPath { get; set; }

        /// <summary>
        /// Optional, and its help text marks it for internal use.
        /// </summary>
        [Option('m', "mutexName", Required = false, HelpText = "Internal Use")]
        string MutexName { get; set; }

        /// <summary>
        /// Nullable, so it stays null rather than 0 when omitted; the 20-second default named in
        /// the help text is not set by this declaration.
        /// </summary>
        [Option('t', "timeout", Required = false,
            HelpText =
                "The maximum time in seconds that the process should attempt to initialize and connect to the server. Throws an exception if it does not start up in time. Defaults to 20")]
        int? Timeout { get; set; }

        [Option('p', "dataSourceProcessId", Required = true, HelpText = "Identifier used for logging")]
        string DataSourceProcessId { get; set; }

        [Option('c', "dataSourceProcessUICulture", Required = true, HelpText = "UI culture for translations")]
        string DataSourceProcessUICulture { get; set; }

        /// <summary>
        /// A plain switch with no help text: present means true, absent means false.
        /// </summary>
        [Option('s', "throwTableUnavailableExceptions", Required = false)]
        bool ThrowTableUnavailableExceptions { get; set; }
    }
}
