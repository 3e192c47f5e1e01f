#region

using System;
using Newtonsoft.Json;
using Pelvazo.DataSourceProcess.Startup.Api.Dto;

#endregion

namespace Pelvazo.DataSourceProcess.Startup.Api.Console
{
    public static class ConsoleMessageFormat
    {
        /// <summary>
        /// The prefix is the first character of a console line; any other line is not a protocol
        /// message.
        /// </summary>
        public const char
            LogMessagePrefix = 'L', // Identifies the console string as JSON serialized ConsoleLogEvent dto
            ReadyMessage = 'O'; // "OK", ready to listen for commands

        /// <summary>
        /// For example, JSON {"Level":"Error"} becomes L:{"Level":"Error"}; the reader strips the
        /// first two characters.
        /// </summary>
        public static string LogMessageFormat(string logMessageJson) => $"{LogMessagePrefix}:{logMessageJson}";

    }
}
