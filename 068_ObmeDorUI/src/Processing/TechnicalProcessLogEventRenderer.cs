/*
 * Serializes one Serilog event to a compact JSON string, writing through a StringWriter that uses
 * the optional format provider.
 */
using Autofac.AttributeExtensions;
using Serilog.Events;
using Serilog.Formatting.Compact;
using System;
using System.IO;

namespace ObmeDor.UI.Processing
{
    /// <summary>
    /// A single formatter instance is created once and reused for every Render call.
    /// </summary>
    [SingleInstance]
    public class TechnicalProcessLogEventRenderer
    {
        private readonly Serilog.Formatting.ITextFormatter _textFormatter = new CompactJsonFormatter(valueFormatter: null);

        public string Render(LogEvent logEvent, IFormatProvider formatProvider = null)
        {
            using (var writer = new StringWriter(formatProvider))
            {
                _textFormatter.Format(logEvent, writer);
                return writer.ToString();
            }
        }
    }
}
