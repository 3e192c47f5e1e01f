/*
 * Turns a host API log event DTO into a Serilog LogEvent.
 */
using Serilog.Events;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ILogEventConverter
{
    LogEvent FromSerializationModel(Pelvazo.DataSourceProcess.Host.Api.Dto.LogEvent logEvent);
}
