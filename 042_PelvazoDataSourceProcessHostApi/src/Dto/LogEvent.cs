/*
 * Log entry with an exception that may be null, a level, a message template, string-valued
 * properties and a timestamp; Properties has no default, so it is null unless set.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace Pelvazo.DataSourceProcess.Host.Api.Dto
{
    public class LogEvent
    {
        [CanBeNull]
        public ExceptionDto Exception { get; set; }
        public LogEventLevelDto Level { get; set; }
        public string MessageTemplate { get; set; }
        public Dictionary<string, string> Properties { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}
