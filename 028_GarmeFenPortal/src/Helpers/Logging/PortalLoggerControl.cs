/*
 * Builds and controls the Serilog pipeline for the portal, in one of two modes. On premises,
 * OnPremLogger creates a root logger that writes to trace and two warning-capturing sinks and
 * forwards every event to a SwitchingLogger. The SwitchingLogger's inner logger is swapped at
 * runtime. While persistence is unavailable it writes to the event log, a rolling startup file and
 * a StartupLogSink. Once persistence is available it writes to Seq and a database sink, after the
 * StartupLogSink is flushed into it. In the cloud, CloudLogger writes straight to Seq, and the
 * persistence notifications do nothing. A single LoggingLevelSwitch sets the minimum level for the
 * root logger and for Seq. Only one of OnPremLogger or CloudLogger may run, and it must run before
 * ConfigureDelegatingLogger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using SerilogTracing;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Settings.New;
using Pelvazo.Logging;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers.Logging;

public partial class PortalLoggerControl(
    IAppDataPathHelper appDataPathHelper,
    ApplicationInstanceId applicationInstanceId,
    IRequestContext requestContext) : ILoggerControl
{
    /// <summary>
    /// Base name only. The rolling-file sink writes dated files derived from it, and
    /// CurrentStartupLogFilePath rebuilds today's name from its stem and extension.
    /// </summary>
    public const string StartupLogFileName = "Startup.log";

    /// <summary>
    /// Replaced on each on-premises PersistenceIsUnavailable. PersistenceIsAvailable flushes it
    /// into the new logger, and Dispose releases it. It stays null in cloud mode.
    /// </summary>
    private StartupLogSink? _startupLogSink;
    /// <summary>
    /// Starts at Information. It gates the root logger through BaseConfig, is handed to the Seq
    /// sink as its control switch, and is read and written through MinimumLogLevel.
    /// </summary>
    private readonly LoggingLevelSwitch _levelSwitch = new(LogEventLevel.Information);
    /// <summary>
    /// Created eagerly, but only the on-premises root logger writes into it. In cloud mode it is
    /// never switched and keeps no inner logger.
    /// </summary>
    private readonly SwitchingLogger _switchingLogger = new();
    /// <summary>
    /// The root logger. A non-null value means a mode has been chosen, which blocks a second
    /// initialization and permits ConfigureDelegatingLogger.
    /// </summary>
    private Logger? _logger;
    /// <summary>
    /// Set only by CloudLogger. Once true, both persistence notifications leave the SwitchingLogger
    /// untouched.
    /// </summary>
    private bool _isInCloud;
    /// <summary>
    /// Handle from ActivityListenerConfiguration.TraceTo. Disposing it stops activity tracing into
    /// the root logger.
    /// </summary>
    private IDisposable? _activityListening;

    /// <summary>
    /// On-premises entry point. It throws if any logger was already built, including a cloud one.
    /// </summary>
    public ILogger OnPremLogger()
    {
        if (_logger is not null)
        {
            throw new InvalidOperationException("Logger is already initialized");
        }

        // Must come before the root logger is built. It gives the SwitchingLogger an inner logger,
        // and every SwitchingLogger call dereferences that field with the null-forgiving operator.
        PersistenceIsUnavailable();

        // Events pass the level switch here first, so the Verbose-level inner loggers receive only
        // what the switch lets through.
        _logger = BaseConfig()
                  .WriteTo.Logger(_switchingLogger)
                  .CreateLogger();

        _activityListening = ConfigureActivityListener(_logger);

        return _logger;
    }

    /// <summary>
    /// Cloud entry point. It has no SwitchingLogger stage, so events go to the base sinks plus Seq.
    /// If seqUrl is empty or unusable, only the base sinks remain.
    /// </summary>
    public ILogger CloudLogger(string seqUrl, string seqApiKey)
    {
        if (_logger is not null)
        {
            throw new InvalidOperationException("Logger is already initialized");
        }

        // Set before the logger is built so that any later PersistenceIsAvailable or
        // PersistenceIsUnavailable call returns without switching.
        _isInCloud = true;

        _logger = AddSeqToLoggerConfiguration(BaseConfig(), seqUrl, seqApiKey)
                  .CreateLogger();

        _activityListening = ConfigureActivityListener(_logger);

        return _logger;
    }

    /// <summary>
    /// Routes HTTP request activities into the given logger and returns the subscription that keeps
    /// them flowing.
    /// </summary>
    private static IDisposable ConfigureActivityListener(ILogger logger)
    {
        // The intermediate logger accepts every level and rewrites levels on the way to the target
        // logger. For example, an Error event that carries a SourceContext property arrives as
        // Warning. An Error event without that property, and every other level, passes through
        // unchanged.
        Logger externalSinkLogger = new LoggerConfiguration()
                                    .MinimumLevel.Verbose()
                                    .WriteLevelMapped(to => to.Logger(logger),
                                                      log => log is { Level: LogEventLevel.Error, Properties: { } properties }
                                                                 && properties.ContainsKey(Constants.SourceContextPropertyName)
                                                                 ? LogEventLevel.Warning 
                                                                 : log.Level)
                                    .CreateLogger();

        // Activities start at Verbose, so the target logger's own minimum level decides what is
        // kept. Incoming-request instrumentation is given the root logger; outgoing-request
        // instrumentation is not.
        return new ActivityListenerConfiguration()
               .Instrument.With(new HttpRequestInActivityInstrumentor(logger))
               .Instrument.With(new HttpRequestOutActivityInstrumentor())
               .InitialLevel.Is(LogEventLevel.Verbose)
               .TraceTo(externalSinkLogger);
    }

    /// <summary>
    /// Shared by both modes. Everything written here, including what is forwarded later, is first
    /// filtered by _levelSwitch.
    /// </summary>
    private LoggerConfiguration BaseConfig()
    {
        return CommonTransforms()
               .MinimumLevel.ControlledBy(_levelSwitch)
               .WriteTo.Trace()
               .WriteTo.Sink(new ThreadScopedWarningCapturerSink())
               .WriteTo.Sink(new AsyncLocalWarningCapturerSink());
    }

    /// <summary>
    /// For a secondary pipeline that feeds the root logger. It throws until OnPremLogger or
    /// CloudLogger has run. No minimum level is set here, so Serilog's default of Information
    /// applies unless the caller sets one.
    /// </summary>
    public LoggerConfiguration ConfigureDelegatingLogger()
    {
        if (_logger is null)
        {
            throw new InvalidOperationException("Logger is not initialized");
        }

        return CommonTransforms()
               .WriteTo.Logger(_logger);
    }

    /// <summary>
    /// Exact comparison of the raw template text. Rendered messages and other templates return
    /// false.
    /// </summary>
    public static bool IsApplicationInsightsTrace(LogEvent logEvent)
    {
        return logEvent.MessageTemplate.Text
               is "Microsoft.ApplicationInsights.Web.Dependency";
    }

    /// <summary>
    /// Changes take effect immediately for the root logger and the Seq sink, since both read the
    /// same switch. LogActivator sets it through ILoggerControl when verbosity changes.
    /// </summary>
    public LogEventLevel MinimumLogLevel
    {
        get => _levelSwitch.MinimumLevel;
        set => _levelSwitch.MinimumLevel = value;
    }

    /// <summary>
    /// On premises, swaps the inner logger to the startup configuration. Switch disposes the
    /// previous inner logger before this factory runs, all under the SwitchingLogger lock.
    /// </summary>
    public void PersistenceIsUnavailable()
    {
        if (!_isInCloud) // no matter what is on, don't change the switch
        {
            _switchingLogger.Switch(() =>
            {
                // A fresh sink per switch. Only the most recent one is kept for the later flush
                // and for Dispose.
                _startupLogSink = new StartupLogSink(appDataPathHelper);

                // Verbose is safe here because the root logger's level switch has already filtered
                // events. The rolling file keeps at most 3 files, and event-log entries are
                // written under the product name.
                return new LoggerConfiguration()
                       .MinimumLevel.Verbose()
                       .WriteTo.EventLog(GarmeFen.Core.ProductInformation.Current.ProductName)
                       .WriteTo.RollingFile(StartupLogFilePath, retainedFileCountLimit: 3)
                       .WriteTo.Sink(_startupLogSink)
                       .CreateLogger();
            });
        }
    }

    /// <summary>
    /// On premises, swaps the inner logger to Seq plus the database sink. LogActivator calls it
    /// again when the Seq URL or key changes, and each call rebuilds the whole inner logger.
    /// </summary>
    public void PersistenceIsAvailable(DatabaseConfiguration databaseConfiguration, SeqUrl seqUrl, SeqApiKey seqApiKey)
    {
        if (!_isInCloud) // no matter what is on, don't change the switch
        {
            _switchingLogger.Switch(() =>
            {
                // in case seq was added, make sure no logs are left for it
                Logger logger = AddSeqToLoggerConfiguration(new LoggerConfiguration(), seqUrl, seqApiKey)
                                .MinimumLevel.Verbose()
                                .WriteTo.Sink(new ZentaRelSink(databaseConfiguration))
                                .CreateLogger();
                // Runs inside Switch while its lock is held, so no new event reaches the
                // SwitchingLogger before the flushed ones are written. If PersistenceIsUnavailable
                // never ran, the sink is null and the flush is skipped.
                _startupLogSink?.FlushToLogger(logger);

                return logger;
            });
        }
    }

    /// <summary>
    /// Built from the injected path helper and passed to the rolling-file sink.
    /// </summary>
    private string StartupLogFilePath => appDataPathHelper.GetFilePath(StartupLogFileName);

    /// <summary>
    /// Static, so it can be used without an instance; for that reason it creates its own
    /// AppDataPathHelper. It puts today's date as yyyyMMdd between the stem and the extension of
    /// the startup file name, giving Startup-&lt;yyyyMMdd&gt;.log.
    /// </summary>
    public static string CurrentStartupLogFilePath =>
        new AppDataPathHelper().GetFilePath($"{Path.GetFileNameWithoutExtension(StartupLogFileName)}-{DateTime.Today:yyyyMMdd}{Path.GetExtension(StartupLogFileName)}");

    /// <summary>
    /// Returns the configuration unchanged when the URL is null or empty, fails to parse, or when
    /// building the sink throws. For example, "seq" parses only as a relative URI, its AbsoluteUri
    /// throws InvalidOperationException, and the catch returns the unchanged configuration. An
    /// absolute URL gets a Verbose Seq sink tied to _levelSwitch.
    /// </summary>
    private LoggerConfiguration AddSeqToLoggerConfiguration(LoggerConfiguration loggerConfiguration, string? seqUrl, string? seqApiKey)
    {
        if (seqUrl.IsNullOrEmpty())
        {
            return loggerConfiguration;
        }

        try
        {
            if (!Uri.TryCreate(seqUrl, UriKind.RelativeOrAbsolute, out Uri? seqUri))
            {
                return loggerConfiguration;
            }

            // An empty API key becomes null. The Application property is added to the whole
            // configuration, so every sink on it sees it, not only Seq.
            return loggerConfiguration
                   .WriteTo.Seq(seqUri.AbsoluteUri, LogEventLevel.Verbose, apiKey: seqApiKey.NullIfEmpty(), controlLevelSwitch: _levelSwitch)
                   .Enrich.WithProperty("Application", "Pelvazo Data Hub");
        }
        catch (Exception)
        {
            return loggerConfiguration;
        }
    }

    /// <summary>
    /// Each member may be null depending on the mode. Cloud mode never creates the startup sink,
    /// and the SwitchingLogger disposes whichever inner logger it currently holds.
    /// </summary>
    public void Dispose()
    {
        _logger?.Dispose();
        _startupLogSink?.Dispose();
        _switchingLogger.Dispose();
        _activityListening?.Dispose();
    }
}

/// <summary>
/// Presents a replaceable inner logger as one ILogger. Every member takes _gate, so Switch cannot
/// dispose the inner logger in the middle of a write. Switch must run before any logging call,
/// because the null-forgiving dereferences throw on a null inner logger.
/// </summary>
[NoAutomaticRegistration]
public class SwitchingLogger : ILogger, ISwitchingLogger
{
    /// <summary>
    /// The single lock shared by Switch and all forwarding members. Writes therefore serialize, and
    /// they wait while a new inner logger is being built.
    /// </summary>
    private readonly object _gate = new ();
    private ILogger? _logger;

    /// <summary>
    /// Disposes the old logger first, then asks the factory for the new one, all inside the lock.
    /// The factory can therefore flush buffered events before any other thread writes again.
    /// </summary>
    public void Switch(Func<ILogger> createNewLogger)
    {
        lock (_gate)
        {
            Dispose(_logger);
            _logger = createNewLogger();
        }
    }

    /// <summary>
    /// Disposes the current inner logger without taking the lock. The field keeps its reference
    /// afterwards.
    /// </summary>
    public void Dispose()
    {
        Dispose(_logger);
    }

    /// <summary>
    /// Only IDisposable loggers are disposed. A null logger fails the type test and is ignored.
    /// </summary>
    private static void Dispose(ILogger? logger)
    {
        if (logger is IDisposable disposable)
        {
            disposable.Dispose();
        }
    }

    /// <summary>
    /// The contextual logger comes from the inner logger current at the time of the call. It does
    /// not follow later switches.
    /// </summary>
    public ILogger ForContext(ILogEventEnricher enricher)
    {
        lock (_gate)
        {
            return _logger!.ForContext(enricher);
        }
    }

    public ILogger ForContext(IEnumerable<ILogEventEnricher> enrichers)
    {
        lock (_gate)
        {
            return _logger!.ForContext(enrichers);
        }
    }

    public ILogger ForContext(string propertyName, object? value, bool destructureObjects = false)
    {
        lock (_gate)
        {
            return _logger!.ForContext(propertyName, value, destructureObjects);
        }
    }

    public ILogger ForContext<TSource>()
    {
        lock (_gate)
        {
            return _logger!.ForContext<TSource>();
        }
    }

    public ILogger ForContext(Type source)
    {
        lock (_gate)
        {
            return _logger!.ForContext(source);
        }
    }

    /// <summary>
    /// A parent pipeline that forwards to this instance through WriteTo.Logger delivers events
    /// through this overload.
    /// </summary>
    public void Write(LogEvent logEvent)
    {
        lock (_gate)
        {
            _logger!.Write(logEvent);
        }
    }

    /// <summary>
    /// This and the following Write overloads forward their arguments unchanged to the current
    /// inner logger.
    /// </summary>
    public void Write(LogEventLevel level, string messageTemplate)
    {
        lock (_gate)
        {
            _logger!.Write(level, messageTemplate);
        }
    }

    public void Write<T>(LogEventLevel level, string messageTemplate, T propertyValue)
    {
        lock (_gate)
        {
            _logger!.Write(level, messageTemplate, propertyValue);
        }
    }

    public void Write<T0, T1>(LogEventLevel level, string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
        lock (_gate)
        {
            _logger!.Write(level, messageTemplate, propertyValue0, propertyValue1);
        }
    }

    public void Write<T0, T1, T2>(LogEventLevel level, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
        lock (_gate)
        {
            _logger!.Write(level, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        }
    }

    public void Write(LogEventLevel level, string messageTemplate, params object?[] propertyValues)
    {
        lock (_gate)
        {
            _logger!.Write(level, messageTemplate, propertyValues);
        }
    }

    public void Write(LogEventLevel level, Exception exception, string messageTemplate)
    {
        lock (_gate)
        {
            _logger!.Write(level, exception, messageTemplate);
        }
    }

    public void Write<T>(LogEventLevel level, Exception exception, string messageTemplate, T propertyValue)
    {
        lock (_gate)
        {
            _logger!.Write(level, exception, messageTemplate, propertyValue);
        }
    }

    public void Write<T0, T1>(LogEventLevel level, Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
        lock (_gate)
        {
            _logger!.Write(level, exception, messageTemplate, propertyValue0, propertyValue1);
        }
    }

    public void Write<T0, T1, T2>(LogEventLevel level, Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
        lock (_gate)
        {
            _logger!.Write(level, exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        }
    }

    /// <summary>
    /// Write a log event with the specified level and
    /// associated exception.
    /// </summary>
    /// <param name="level">The level of the event.</param>
    /// <param name="exception">Exception related to the event.</param>
    /// <param name="messageTemplate">Message template describing the event.</param>
    /// <param name="propertyValues">Objects positionally formatted into the message template.</param>
    public void Write(LogEventLevel level, Exception exception, string messageTemplate, params object?[] propertyValues)
    {
        lock (_gate)
        {
            _logger!.Write(level, exception, messageTemplate, propertyValues);
        }
    }

    /// <summary>
    /// Both inner configurations use Verbose, so this reports true for every level after a Switch.
    /// Level filtering happens in the root logger instead.
    /// </summary>
    public bool IsEnabled(LogEventLevel level)
    {
        lock (_gate)
        {
            return _logger!.IsEnabled(level);
        }
    }

    /// <summary>
    /// Write a log event with the Verbose level.
    /// </summary>
    /// <param name="messageTemplate">Message template describing the event.</param>
    public void Verbose(string messageTemplate)
    {
        lock (_gate)
        {
            _logger!.Verbose(messageTemplate);
        }
    }


    /// <summary>
    /// Write a log event with the Verbose level.
    /// </summary>
    /// <typeparam name="T">The type of the propertyValue parameter.</typeparam>
    /// <param name="messageTemplate">Message template describing the event.</param>
    /// <param name="propertyValue">Object positionally formatted into the message template.</param>
    public void Verbose<T>(string messageTemplate, T propertyValue)
    {
        lock (_gate)
        {
            _logger!.Verbose(messageTemplate, propertyValue);
        }
    }

    /// <summary>
    /// Write a log event with the Verbose level.
    /// </summary>
    /// <typeparam name="T0">The type of the first property value.</typeparam>
    /// <typeparam name="T1">The type of the second property value.</typeparam>
    /// <param name="messageTemplate">Message template describing the event.</param>
    /// <param name="propertyValue0">Object positionally formatted into the message template.</param>
    /// <param name="propertyValue1">Object positionally formatted into the message template.</param>
    public void Verbose<T0, T1>(string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
        lock (_gate)
        {
            _logger!.Verbose(messageTemplate, propertyValue0, propertyValue1);
        }
    }

    /// <summary>
    /// Write a log event with the Verbose level.
    /// </summary>
    /// <typeparam name="T0">The type of the first property value.</typeparam>
    /// <typeparam name="T1">The type of the second property value.</typeparam>
    /// <typeparam name="T2">The type of the third property value.</typeparam>
    /// <param name="messageTemplate">Message template describing the event.</param>
    /// <param name="propertyValue0">Object positionally formatted into the message template.</param>
    /// <param name="propertyValue1">Object positionally formatted into the message template.</param>
    /// <param name="propertyValue2">Object positionally formatted into the message template.</param>
    public void Verbose<T0, T1, T2>(string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
        lock (_gate)
        {
            _logger!.Verbose(messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        }
    }

    /// <summary>
    /// Write a log event with the Verbose level.
    /// </summary>
    /// <param name="messageTemplate">Message template describing the event.</param>
    /// <param name="propertyValues">Objects positionally formatted into the message template.</param>
    public void Verbose(string messageTemplate, params object?[] propertyValues)
    {
        lock (_gate)
        {
            _logger!.Verbose(messageTemplate, propertyValues);
        }
    }

    /// <summary>
    /// The exception-taking Verbose overloads follow the same lock-and-forward pattern as those
    /// above.
    /// </summary>
    public void Verbose(Exception exception, string messageTemplate)
    {
        lock (_gate)
        {
            _logger!.Verbose(exception, messageTemplate);
        }
    }

    public void Verbose<T>(Exception exception, string messageTemplate, T propertyValue)
    {
        lock (_gate)
        {
            _logger!.Verbose(exception, messageTemplate, propertyValue);
        }
    }

    public void Verbose<T0, T1>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
        lock (_gate)
        {
            _logger!.Verbose(exception, messageTemplate, propertyValue0, propertyValue1);
        }
    }

    public void Verbose<T0, T1, T2>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
        lock (_gate)
        {
            _logger!.Verbose(exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        }
    }

    public void Verbose(Exception exception, string messageTemplate, params object?[] propertyValues)
    {
        lock (_gate)
        {
            _logger!.Verbose(exception, messageTemplate, propertyValues);
        }
    }

    /// <summary>
    /// The Debug overloads forward unchanged to the current inner logger under the lock.
    /// </summary>
    public void Debug(string messageTemplate)
    {
        lock (_gate)
        {
            _logger!.Debug(messageTemplate);
        }
    }

    public void Debug<T>(string messageTemplate, T propertyValue)
    {
        lock (_gate)
        {
            _logger!.Debug(messageTemplate, propertyValue);
        }
    }

    public void Debug<T0, T1>(string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
        lock (_gate)
        {
            _logger!.Debug(messageTemplate, propertyValue0, propertyValue1);
        }
    }

    public void Debug<T0, T1, T2>(string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
        lock (_gate)
        {
            _logger!.Debug(messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        }
    }

    public void Debug(string messageTemplate, params object?[] propertyValues)
    {
        lock (_gate)
        {
            _logger!.Debug(messageTemplate, propertyValues);
        }
    }

    public void Debug(Exception exception, string messageTemplate)
    {
        lock (_gate)
        {
            _logger!.Debug(exception, messageTemplate);
        }
    }

    public void Debug<T>(Exception exception, string messageTemplate, T propertyValue)
    {
        lock (_gate)
        {
            _logger!.Debug(exception, messageTemplate, propertyValue);
        }
    }

    public void Debug<T0, T1>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
        lock (_gate)
        {
            _logger!.Debug(exception, messageTemplate, propertyValue0, propertyValue1);
        }
    }

    public void Debug<T0, T1, T2>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
        lock (_gate)
        {
            _logger!.Debug(exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        }
    }

    public void Debug(Exception exception, string messageTemplate, params object?[] propertyValues)
    {
        lock (_gate)
        {
            _logger!.Debug(exception, messageTemplate, propertyValues);
        }
    }

    /// <summary>
    /// The Information overloads forward unchanged to the current inner logger under the lock.
    /// </summary>
    public void Information(string messageTemplate)
    {
        lock (_gate)
        {
            _logger!.Information(messageTemplate);
        }
    }

    public void Information<T>(string messageTemplate, T propertyValue)
    {
        lock (_gate)
        {
            _logger!.Information(messageTemplate, propertyValue);
        }
    }

    public void Information<T0, T1>(string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
        lock (_gate)
        {
            _logger!.Information(messageTemplate, propertyValue0, propertyValue1);
        }
    }

    public void Information<T0, T1, T2>(string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
        lock (_gate)
        {
            _logger!.Information(messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        }
    }

    public void Information(string messageTemplate, params object?[] propertyValues)
    {
        lock (_gate)
        {
            _logger!.Information(messageTemplate, propertyValues);
        }
    }

    public void Information(Exception exception, string messageTemplate)
    {
        lock (_gate)
        {
            _logger!.Information(exception, messageTemplate);
        }
    }

    public void Information<T>(Exception exception, string messageTemplate, T propertyValue)
    {
        lock (_gate)
        {
            _logger!.Information(exception, messageTemplate, propertyValue);
        }
    }

    public void Information<T0, T1>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
        lock (_gate)
        {
            _logger!.Information(exception, messageTemplate, propertyValue0, propertyValue1);
        }
    }

    public void Information<T0, T1, T2>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
        lock (_gate)
        {
            _logger!.Information(exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        }
    }

    public void Information(Exception exception, string messageTemplate, params object?[] propertyValues)
    {
        lock (_gate)
        {
            _logger!.Information(exception, messageTemplate, propertyValues);
        }
    }

    /// <summary>
    /// The Warning overloads forward unchanged to the current inner logger under the lock.
    /// </summary>
    public void Warning(string messageTemplate)
    {
        lock (_gate)
        {
            _logger!.Warning(messageTemplate);
        }
    }

    public void Warning<T>(string messageTemplate, T propertyValue)
    {
        lock (_gate)
        {
            _logger!.Warning(messageTemplate, propertyValue);
        }
    }

    public void Warning<T0, T1>(string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
        lock (_gate)
        {
            _logger!.Warning(messageTemplate, propertyValue0, propertyValue1);
        }
    }

    public void Warning<T0, T1, T2>(string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
        lock (_gate)
        {
            _logger!.Warning(messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        }
    }

    public void Warning(string messageTemplate, params object?[] propertyValues)
    {
        lock (_gate)
        {
            _logger!.Warning(messageTemplate, propertyValues);
        }
    }

    public void Warning(Exception exception, string messageTemplate)
    {
        lock (_gate)
        {
            _logger!.Warning(exception, messageTemplate);
        }
    }

    public void Warning<T>(Exception exception, string messageTemplate, T propertyValue)
    {
        lock (_gate)
        {
            _logger!.Warning(exception, messageTemplate, propertyValue);
        }
    }

    public void Warning<T0, T1>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
        lock (_gate)
        {
            _logger!.Warning(exception, messageTemplate, propertyValue0, propertyValue1);
        }
    }

    public void Warning<T0, T1, T2>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
        lock (_gate)
        {
            _logger!.Warning(exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        }
    }

    public void Warning(Exception exception, string messageTemplate, params object?[] propertyValues)
    {
        lock (_gate)
        {
            _logger!.Warning(exception, messageTemplate, propertyValues);
        }
    }

    /// <summary>
    /// The Error overloads forward unchanged to the current inner logger under the lock.
    /// </summary>
    public void Error(string messageTemplate)
    {
        lock (_gate)
        {
            _logger!.Error(messageTemplate);
        }
    }

    public void Error<T>(string messageTemplate, T propertyValue)
    {
        lock (_gate)
        {
            _logger!.Error(messageTemplate, propertyValue);
        }
    }

    public void Error<T0, T1>(string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
        lock (_gate)
        {
            _logger!.Error(messageTemplate, propertyValue0, propertyValue1);
        }
    }

    public void Error<T0, T1, T2>(string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
        lock (_gate)
        {
            _logger!.Error(messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        }
    }

    public void Error(string messageTemplate, params object?[] propertyValues)
    {
        lock (_gate)
        {
            _logger!.Error(messageTemplate, propertyValues);
        }
    }

    public void Error(Exception exception, string messageTemplate)
    {
        lock (_gate)
        {
            _logger!.Error(exception, messageTemplate);
        }
    }

    public void Error<T>(Exception exception, string messageTemplate, T propertyValue)
    {
        lock (_gate)
        {
            _logger!.Error(exception, messageTemplate, propertyValue);
        }
    }

    public void Error<T0, T1>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
        lock (_gate)
        {
            _logger!.Error(exception, messageTemplate, propertyValue0, propertyValue1);
        }
    }

    public void Error<T0, T1, T2>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
        lock (_gate)
        {
            _logger!.Error(exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        }
    }

    public void Error(Exception exception, string messageTemplate, params object?[] propertyValues)
    {
        lock (_gate)
        {
            _logger!.Error(exception, messageTemplate, propertyValues);
        }
    }

    /// <summary>
    /// The Fatal overloads forward unchanged to the current inner logger under the lock.
    /// </summary>
    public void Fatal(string messageTemplate)
    {
        lock (_gate)
        {
            _logger!.Fatal(messageTemplate);
        }
    }

    public void Fatal<T>(string messageTemplate, T propertyValue)
    {
        lock (_gate)
        {
            _logger!.Fatal(messageTemplate, propertyValue);
        }
    }

    public void Fatal<T0, T1>(string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
        lock (_gate)
        {
            _logger!.Fatal(messageTemplate, propertyValue0, propertyValue1);
        }
    }

    public void Fatal<T0, T1, T2>(string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
        lock (_gate)
        {
            _logger!.Fatal(messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        }
    }

    public void Fatal(string messageTemplate, params object?[] propertyValues)
    {
        lock (_gate)
        {
            _logger!.Fatal(messageTemplate, propertyValues);
        }
    }

    public void Fatal(Exception exception, string messageTemplate)
    {
        lock (_gate)
        {
            _logger!.Fatal(exception, messageTemplate);
        }
    }

    public void Fatal<T>(Exception exception, string messageTemplate, T propertyValue)
    {
        lock (_gate)
        {
            _logger!.Fatal(exception, messageTemplate, propertyValue);
        }
    }

    public void Fatal<T0, T1>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1)
    {
        lock (_gate)
        {
            _logger!.Fatal(exception, messageTemplate, propertyValue0, propertyValue1);
        }
    }

    public void Fatal<T0, T1, T2>(Exception exception, string messageTemplate, T0 propertyValue0, T1 propertyValue1, T2 propertyValue2)
    {
        lock (_gate)
        {
            _logger!.Fatal(exception, messageTemplate, propertyValue0, propertyValue1, propertyValue2);
        }
    }

    public void Fatal(Exception exception, string messageTemplate, params object?[] propertyValues)
    {
        lock (_gate)
        {
            _logger!.Fatal(exception, messageTemplate, propertyValues);
        }
    }

    /// <summary>
    /// Does not delegate to the inner logger and takes no lock. It always reports failure, with a
    /// null template and null properties.
    /// </summary>
    public bool BindMessageTemplate(string messageTemplate, object?[] propertyValues, out MessageTemplate? parsedTemplate,
                                    out IEnumerable<LogEventProperty>? boundProperties)
    {
        parsedTemplate = null;
        boundProperties = null;
        return false;
    }

    /// <summary>
    /// Also does not delegate. It always returns false with a null property, whatever name and
    /// value are passed.
    /// </summary>
    public bool BindProperty(string propertyName, object? value, bool destructureObjects, out LogEventProperty? property)
    {
        property = null;
        return false;
    }
}
