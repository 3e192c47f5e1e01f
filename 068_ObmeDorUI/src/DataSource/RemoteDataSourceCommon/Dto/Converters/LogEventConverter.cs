/*
 * Rebuilds a Serilog LogEvent from a transferred log event DTO. The timestamp is copied, the level
 * is converted between the two level enums, and the exception and message template are rebuilt.
 * Each property is then wrapped as a scalar value.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

using System.Linq;
using Autofac.AttributeExtensions;
using Serilog.Events;
using Serilog.Parsing;
using Pelvazo.Collections;
using Pelvazo.DataSourceProcess.Host.Api.Dto;
using Pelvazo.Utilities;

[SingleInstance(As = new[] { typeof(ILogEventConverter) })]
public class LogEventConverter : ILogEventConverter
{
    // Created once per converter; as a single registered instance it is shared by every caller,
    // like the parser below.
    private readonly ExceptionConverter _exceptionConverter = new();

    private readonly MessageTemplateParser _templateParser = new();

    public Serilog.Events.LogEvent FromSerializationModel(Pelvazo.DataSourceProcess.Host.Api.Dto.LogEvent logEvent)
    {
        // Every property value becomes a ScalarValue, so the rebuilt event holds no structured or
        // sequence values. The template is parsed again from its text.
        return new Serilog.Events.LogEvent(
            logEvent.Timestamp,
            logEvent.Level.ConvertByText<LogEventLevelDto, LogEventLevel>(),
            logEvent.Exception.Safe(_exceptionConverter.FromSerializationModel),
            _templateParser.Parse(logEvent.MessageTemplate),
            logEvent.Properties.Select(p => new LogEventProperty(p.Key, new ScalarValue(p.Value))));
    }
}
