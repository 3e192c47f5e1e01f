/*
 * Rebuilds a Serilog LogEvent from a console log DTO. The timestamp is copied, the level is mapped
 * with ConvertByText, and the exception is rebuilt by ConsoleExceptionConverter. The message
 * template is parsed. Each property becomes a ScalarValue, so structured values arrive as single
 * scalars. The parser and exception converter are created once and reused by the single shared
 * instance.
 */
using Autofac.AttributeExtensions;
using Serilog.Events;
using Serilog.Parsing;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSourceProcess.Startup.Api.Dto;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Startup
{
    [SingleInstance(As = new[] { typeof(IConsoleLogEventConverter) })]
    public class ConsoleLogEventConverter : IConsoleLogEventConverter
    {
        public LogEvent FromSerializationModel(ConsoleLogEvent logEvent)
        {
            return new LogEvent(
                logEvent.Timestamp,
                logEvent.Level.ConvertByText<ConsoleLogEventLevel, LogEventLevel>(),
                logEvent.Exception.Safe(_exceptionConverter.FromSerializationModel),
                _templateParser.Parse(logEvent.MessageTemplate),
                logEvent.Properties.Select(p => new LogEventProperty(p.Key, new ScalarValue(p.Value))));
        }

        readonly ConsoleExceptionConverter _exceptionConverter = new ConsoleExceptionConverter();
        readonly MessageTemplateParser _templateParser = new MessageTemplateParser();
    }
}
