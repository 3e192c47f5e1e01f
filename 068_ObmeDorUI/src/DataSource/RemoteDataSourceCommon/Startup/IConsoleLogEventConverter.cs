/*
 * Declares conversion of a startup console log event into a Serilog LogEvent.
 */
using Pelvazo.DataSourceProcess.Startup.Api.Dto;
using Serilog.Events;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Startup;

public interface IConsoleLogEventConverter {
    LogEvent FromSerializationModel(ConsoleLogEvent logEvent);
}
