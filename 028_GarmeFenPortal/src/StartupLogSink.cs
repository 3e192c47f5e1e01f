/*
 * Buffers Serilog events written during startup into JSON files under the app data folder, then
 * replays them into a real logger and deletes the files. The constructor opens the file logger on
 * a long-running task and waits, trying a new numbered file whenever one cannot be opened.
 * FlushToLogger later reads files zero through the one used and rebuilds each line as an event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Serilog;
using Serilog.Events;
using Serilog.Formatting.Json;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using Pelvazo.Text;
using JsonSerializerExtensions = Pelvazo.JsonSerialization.JsonSerializerExtensions;

namespace GarmeFen.Portal;

public class StartupLogSink : Serilog.Core.ILogEventSink, IDisposable
{
  private record LogRecord(DateTime Timestamp, LogEventLevel Level, string MessageTemplate, string Exception, IDictionary<string, object> Properties);
  private readonly IAppDataPathHelper         _appDataPathHelper;
  private Serilog.Core.Logger _fileLogger;
  /// <summary>
  /// Index of the file the logger opened; FlushToLogger reads files 0 through this index.
  /// </summary>
  private int                                 _fileNumber;
  private const int                           MaxAttempts = 5;

  public StartupLogSink(IAppDataPathHelper appDataPathHelper)
  {
    _appDataPathHelper = appDataPathHelper;
    Task.Factory.StartNew(InitFileSink, TaskCreationOptions.LongRunning).Wait();
  }

  private void InitFileSink()
  {
    {
      // An IOException on attempts 0 to 3 moves to the next file name; on the last attempt it is
      // not caught, so the constructor's Wait throws.
      for (var attempt = 0; attempt < MaxAttempts; attempt++)
      {
        var filePath = CreateLogFilePath(attempt);

        try
        {
          _fileLogger = new LoggerConfiguration()
                        .MinimumLevel.Verbose()
                        .AuditTo.File(new JsonFormatter(), filePath)
                        .CreateLogger();
          _fileNumber = attempt;
        }
        catch (System.IO.IOException) when (attempt < MaxAttempts - 1)
        {
          continue;
        }

        // Reached only once a logger is created, so the first file that opens is kept.
        break;
      }
    }
  }

  public void Emit(LogEvent logEvent)
  {
    _fileLogger?.Write(new LogEvent(logEvent.Timestamp, logEvent.Level, logEvent.Exception, logEvent.MessageTemplate,
                                    logEvent.Properties.Select(p => new Serilog.Events.LogEventProperty(p.Key, p.Value))));
  }

  public void FlushToLogger(ILogger logger)
  {
    for (var logFileNumber = 0; logFileNumber <= _fileNumber; logFileNumber++)
    {
      var logFilePath = CreateLogFilePath(logFileNumber);
      // A file that cannot be read is logged at Debug and the loop goes on to the next.
      try
        {
          ReadLogFileIntoLogger(logger, logFilePath);
        }
        catch (System.IO.IOException e)
        {
          logger.Debug(e, "Failed to read {LogFile}", logFilePath);
        }
      }
    }

    private static void ReadLogFileIntoLogger(ILogger logger, string? logFilePath)
    {
      if (logFilePath is not null && File.Exists(logFilePath))
      {
        File.ReadLines(logFilePath).ForEach(l => LogEventFromLogRecord(l, logger));
        // Deleting after replay keeps a later flush from logging the same lines again.
        File.Delete(logFilePath);
      }
    }

    private string? CreateLogFilePath(int fileNumber)
    {
      return _appDataPathHelper.GetFilePath(CreateLogFileName(fileNumber));
    }

    private static string CreateLogFileName(int fileNumber)
    {
      // 0 gives Startup.log.tmp and 2 gives Startup.log2.tmp.
      var postfix = fileNumber == 0 ? string.Empty : fileNumber.ToString();
      return $"Startup.log{postfix}.tmp";
    }

    private static void LogEventFromLogRecord(string recordJson, ILogger logger)
    {
      try
      {
        var record = JsonSerializerExtensions.PelvazoFromJson<LogRecord>(recordJson);
        if (record.Exception.IsNotEmpty())
        {
          // The rebuilt event carries no exception object, so the stored text is kept as a
          // property.
          record.Properties["Exception"] = record.Exception;
        }
        CreateDetailsLogger(logger, record).Write(new LogEvent(record.Timestamp, record.Level, null, new Serilog.Parsing.MessageTemplateParser().Parse(record.MessageTemplate), Enumerable.Empty<LogEventProperty>()));
      }
      catch (Exception e)
      {
        // A bad line is reported with its raw text and does not stop the other lines.
        logger.Warning(e, "Failed to recreate log record {Record}", recordJson);
      }
    }

    private static ILogger CreateDetailsLogger(ILogger logger, LogRecord record)
    {
      // Attaches each stored property in turn, with destructuring on, so the replayed event
      // carries them.
      return record.Properties.Aggregate(logger, (l, prop) => l.ForContext(prop.Key, prop.Value, true));
    }

    public void Dispose()
    {
      _fileLogger?.Dispose();
    }
  }
