/*
 * Carries one log entry sent from the browser. Code, Severity, Message and Details can be set only
 * through the constructor, while MessageTemplate and DateTime stay publicly writable after
 * construction.
 */
namespace GarmeFen.Core.Logging
{
    using Pelvazo.Attributes;
    using System;

    /// <summary>
    /// Represents a log entry sent from the Browser
    /// </summary>
    [ UsedInTypeScriptAttribute ]
    public class ApplicationLogRecord
    {
        /// <summary>
        /// Code is nullable, so an entry without a numeric code can still be built.
        /// </summary>
        public ApplicationLogRecord(int? code, string severity, string message, string messageTemplate, string details, DateTimeOffset dateTime)
        {
            Code = code;
            Severity = severity;
            Message = message;
            MessageTemplate = messageTemplate;
            Details = details;
            DateTime = dateTime;
        }

        public int? Code { get; private set; }
        public string Severity { get; private set; }
        public string Message { get; private set; }
        public string MessageTemplate { get; set; }
        public string Details { get; private set; }
        public DateTimeOffset DateTime { get; set; }
    }
}
