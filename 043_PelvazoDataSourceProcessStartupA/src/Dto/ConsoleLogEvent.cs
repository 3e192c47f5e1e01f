/*
 * One log entry, written as JSON after the 'L' prefix; Exception and Properties stay null unless
 * set.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace Pelvazo.DataSourceProcess.Startup.Api.Dto
{
    public class ConsoleLogEvent
    {
        public ConsoleExceptionDto Exception { get; set; }
        public ConsoleLogEventLevel Level { get; set; }
        public string MessageTemplate { get; set; }
        public Dictionary<string, string> Properties { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}
