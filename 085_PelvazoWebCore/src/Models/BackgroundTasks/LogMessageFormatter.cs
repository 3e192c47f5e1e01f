/*
 * Turns a timestamp and message text into one log line prefixed by the timestamp in brackets. When
 * the cloud setting is on it uses the universal format; otherwise it uses the local time in the
 * current formatting culture. Lines after the first are indented by the width of that prefix,
 * which is measured once by formatting an empty message and then cached.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;
using Pelvazo.Time.Formatting;
using System;

namespace Pelvazo.Web.Core.Models.BackgroundTasks
{
    [SingleInstance(As = new[] { typeof(ILogMessageFormatter) })]
    public class LogMessageFormatter : ILogMessageFormatter
    {
        private readonly IIsInCloudSetting _isCloud;
        private int? _indentLength;

        public LogMessageFormatter(IIsInCloudSetting isCloud)
        {
            _isCloud = isCloud;
        }

        public string FormatLogMessage(DateTimeOffset timestamp, ILogMessage message)
        {
            return this.FormatLogMessage(timestamp, message.Text);
        }

        public string FormatLogMessage(DateTimeOffset timestamp, string text)
        {
            string formattedMessage = text.NormalizeNewLines().IndentAllButFirstLine(1, this.IndentLength);
            return this.FormatMessage(timestamp, formattedMessage);
        }

        private string FormatMessage(DateTimeOffset timestamp, string text)
        {
            if (_isCloud.Value)
            {
                return string.Format("[{0:u}] {1}", timestamp, text);
            }

            return "[" + FormatTimestamp(timestamp.LocalDateTime) + "] " + text;
        }

        private int IndentLength
        {
            get
            {
                if (!_indentLength.HasValue)
                {
                    // With the cloud setting on, the prefix is '[' plus the 20-character u format
                    // plus '] ', so the cached width is 23. The value is kept for the life of the
                    // single instance.
                    _indentLength = FormatMessage(DateTime.UtcNow, String.Empty).Length;
                }

                return _indentLength.Value;
            }
        }

        private static string FormatTimestamp(DateTime timestamp)
        {
            return timestamp.FormatWithSafeLocal(CurrentCultures.Formatting, DateTimeFormattingExtensions.ShortInvariantDateTimePatternWithOffset);
        }
    }
}
