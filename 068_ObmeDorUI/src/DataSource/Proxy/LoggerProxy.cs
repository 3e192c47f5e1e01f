/*
 * Receives log events in serialization form, converts each to a Serilog event and writes it to the
 * injected logger at once. It returns an already completed task and does not use the cancellation
 * token.
 */
using Pelvazo.DataSourceProcess.Host.Api.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using ILogger = Serilog.ILogger;

namespace ObmeDor.UI.DataSource.Proxy;

public class LoggerProxy : ILoggerProxy
{
    private ILogger logger;
    private ILogEventConverter logEventConverter;

    public LoggerProxy(ILogger logger, ILogEventConverter logEventConverter)
    {
        this.logger = logger;
        this.logEventConverter = logEventConverter;
    }

    public Task Write(LogEvent logEvent, CancellationToken cancellationToken)
    {
        logger.Write(logEventConverter.FromSerializationModel(logEvent));

        return Task.CompletedTask;
    }
}
