/*
 * Renders a Serilog log event as plain task-log text. It first writes a bracketed prefix for each
 * configured tagged property the event carries, then walks the template tokens. Property tokens
 * that have values go through RenderProperty, and every other token goes through Serilog's own
 * rendering. A per-call FormatProvider, attached to the writer and passed down, prints durations
 * through the injected ITimeFormatter and unformatted dates as UTC.
 */
using System;
using System.IO;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog.Events;
using Serilog.Parsing;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Time.Formatting.TimeFormatter;
using Pelvazo.Text;

namespace GarmeFen.Core.Logging
{
    [InstancePerDependency(As = new[] { typeof(ITaskLogEventRenderer) })]
    public class TaskLogEventRenderer : ITaskLogEventRenderer
    {
        private readonly ITimeFormatter timeFormatter;
        private readonly ITaskLogProperties taskLogProperties;

        public TaskLogEventRenderer(ITimeFormatter timeFormatter, ITaskLogProperties logProperties)
        {
            this.timeFormatter = timeFormatter;
            this.taskLogProperties = logProperties;
        }

        public string Render(LogEvent logEvent)
        {
            var formatProvider = new FormatProvider(timeFormatter);
            using (var writer = new StringWriter(formatProvider))
            {
                WriteTagIfRequired(logEvent, writer);
                foreach (var token in logEvent.MessageTemplate.Tokens)
                    RenderToken(logEvent, token, writer, formatProvider);
                return writer.ToString();
            }
        }

        // Answers only requests for ICustomFormatter. For any other type GetFormat returns null,
        // so number formatting falls back to the current culture.
        private class FormatProvider : IFormatProvider, ICustomFormatter
        {
            private readonly ITimeFormatter timeFormatter;

            public FormatProvider(ITimeFormatter timeFormatter)
            {
                this.timeFormatter = timeFormatter;
            }

            public object GetFormat(Type formatType)
            {
                return formatType == typeof(ICustomFormatter) ? this : null;
            }

            public string Format(string format, object arg, IFormatProvider formatProvider)
            {
                switch (arg)
                {
                    // The custom output is used only when the format is empty. A TimeSpan or
                    // DateTime with an explicit format falls through to IFormattable and keeps
                    // standard formatting.
                    case TimeSpan timespan when format.IsNullOrEmpty():
                        return timeFormatter.GetLongFormattedTime(timespan);
                    case DateTime dateTime when format.IsNullOrEmpty():
                        return dateTime.ToUniversalTime().ToString("u");
                    case IFormattable formattableArg:
                        return formattableArg.ToString(format, formatProvider);
                }

                return arg.ToString();
            }
        }

        private void WriteTagIfRequired(LogEvent logEvent, StringWriter writer)
        {
            // Tags are written in the order TaggedProperties yields them. Names the event lacks
            // are skipped, and each present one writes "[value] ".
            var taggedPropertyValues = taskLogProperties.TaggedProperties;
            foreach (var taggedPropertyValue in taggedPropertyValues)
            {
                LogEventPropertyValue logEventPropertyValue;
                if (logEvent.Properties.TryGetValue(taggedPropertyValue, out logEventPropertyValue))
                {
                    writer.Write("[");

                    try
                    {
                        // The l format writes strings without quotes; a value that rejects it with
                        // FormatException is rendered again with the default format.
                        logEventPropertyValue.Render(writer, format: "l");
                    }
                    catch (FormatException)
                    {
                        logEventPropertyValue.Render(writer, null);
                    }

                    writer.Write("] ");
                }
            }
        }

        private void RenderToken(LogEvent logEvent, MessageTemplateToken token, TextWriter writer, IFormatProvider formatProvider)
        {
            // A property token whose name the event lacks goes to Serilog, which writes the raw
            // placeholder text.
            if (token is PropertyToken pt && logEvent.Properties.TryGetValue(pt.PropertyName, out var propertyValue))
                RenderProperty(pt, propertyValue, writer, formatProvider);
            else
                token.Render(logEvent.Properties, writer, formatProvider);
        }

        private void RenderProperty(PropertyToken token, LogEventPropertyValue propertyValue, TextWriter writer, IFormatProvider formatProvider)
        {
            if (propertyValue is ScalarValue scalar)
                RenderScalarValue(scalar, writer, token.Format, formatProvider);
            else if (propertyValue is SequenceValue seq)
            {
                var privValues = seq.Elements;
                // Each element is rendered with the same token, so its format applies per element,
                // and nested sequences recurse. Example: elements 1, 2, 3 give "1, 2, 3", and an
                // empty sequence prints None.
                if (privValues.Any())
                {
                    RenderProperty(token, privValues.First(), writer, formatProvider);
                    privValues.Skip(1).ForEach(e =>
                    {
                        writer.Write(", ");
                        RenderProperty(token, e, writer, formatProvider);
                    });
                }
                else
                    writer.Write("None");
            }
            else
                propertyValue.Render(writer, token.Format, formatProvider);
        }


        // TryParseExact tries these in order. For example, "1.02:03:04" matches the third pattern
        // and "00:05:00" the fourth, while values with fractional seconds need one of the first
        // two.
        static readonly string[] TimeSpanPatterns = new string[]
        {
            "d\\.hh\\:mm\\:ss\\.fffffff",
            "hh\\:mm\\:ss\\.fffffff",
            "d\\.hh\\:mm\\:ss",
            "hh\\:mm\\:ss"
        };

        // Virtual so that a subclass can change scalar output. The parsing applies only to string
        // values, because a non-string Value reaches both parse attempts as null and fails.
        protected virtual void RenderScalarValue(ScalarValue scalarValue, TextWriter writer, string format, IFormatProvider formatProvider)
        {
            if (format.IsNullOrEmpty())
            {
                // Only round-trip (o) strings count as dates. They are rewritten as UTC in the u
                // pattern, matching FormatProvider's DateTime output.
                if (DateTime.TryParseExact(scalarValue.Value as string, "o", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var dateTime))
                {
                    writer.Write(dateTime.ToUniversalTime().ToString("u"));
                    return;
                }
                else if (TimeSpan.TryParseExact(scalarValue.Value as string, TimeSpanPatterns, System.Globalization.CultureInfo.InvariantCulture, out var timeSpan))
                {
                    writer.Write(timeFormatter.GetLongFormattedTime(timeSpan));
                    return;
                }
            }

            // If rendering with the token's format throws, the value is written again with no
            // format or provider, unless AlwaysThrow requires the exception to propagate.
            try
            {
                scalarValue.Render(writer, format, formatProvider);
            }
            catch (Exception ex)
            {
                if (ex.AlwaysThrow())
                    throw;

                scalarValue.Render(writer, null, null);
            }
        }
    }
}
