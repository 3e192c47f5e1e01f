/*
 * Produces downloadable log files for a background task in three forms: log messages as plain
 * text, a simple log from a separate provider, and technical process records as a JSON sequence.
 * All three are encoded as UTF-8 and named by the file-name builder. The technical form falls back
 * to the plain-text log when it yields no content.
 */
namespace Pelvazo.Web.Core;

using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using Serilog;
using GarmeFen.Core.BackgroundTasks;
using Pelvazo.Web.Core.Models.BackgroundTasks;
using GarmeFen.Core.Persistence.Sql;
using Pelvazo.Text;
using Pelvazo.Web.Core.Controllers;
using global::Autofac.AttributeExtensions;

[InstancePerDependency(As = [typeof(ITaskLogBuilder)])]
public class TaskLogBuilder(
    ITaskLogMessageProvider taskLogMessageProvider,
    ITaskLogFileNameBuilder taskLogFileNameBuilder,
    ITechnicalProcessLogRepository technicalProcessLogRepository,
    ISimpleTaskLogProvider simpleTaskLogProvider,
    ILogger logger
) : ITaskLogBuilder
{
    public const string MimeType = "text/plain";

    public FileResult Build(ITask task)
    {
        // Messages are joined with the platform newline, so each message becomes one line of the
        // file.
        string log = taskLogMessageProvider.RetrieveLogMessagesForTask(task.Id).Join(Environment.NewLine);

        var logFile = new FileContentResult(Encoding.UTF8.GetBytes(log), MimeType)
        {
            FileDownloadName = taskLogFileNameBuilder.Build(task)
        };

        return logFile;
    }

    public FileResult BuildSimpleTaskLog(ITask task)
    {
        FileResult logFile = new FileContentResult(Encoding.UTF8.GetBytes(simpleTaskLogProvider.GetLogForTask(task)), MimeType)
        {
            FileDownloadName = taskLogFileNameBuilder.Build(task)
        };

        return logFile;
    }

    public FileResult BuildTechnicalProcessLog(ITask task)
    {
        // Records are ordered by timestamp before their JSON is concatenated, so events appear in
        // time order.
        var technicalLogFileLinesForTask = technicalProcessLogRepository
            .ForTask(task.Id)
            .Records
            .OrderBy(record => record.Timestamp)
            .Select(l => l.LogEventJson)
            .ToList();
        // No separator is inserted here, so any record delimiters come from the stored JSON
        // strings themselves.
        string log = technicalLogFileLinesForTask.Join("");
        // An empty result, whether from no records or only empty strings, logs a warning and
        // returns the plain-text log from Build.
        if (log.IsNullOrEmpty())
        {
            logger.Warning("No technical process logs found for task {TaskId}, returning legacy log instead", task.Id);
            return Build(task);
        }

        FileResult logFile = new FileContentResult(Encoding.UTF8.GetBytes(log), "application/json-seq")
        {
            FileDownloadName = taskLogFileNameBuilder.BuildTechnicalProcessLog(task)
        };
        return logFile;
    }

    public IEnumerable<TaskAttempt> GetJobProgressViewModel(ITask task)
    {
        // The progress tree is taken directly from the simple log provider.
        return simpleTaskLogProvider.GetProgressTreeForTask(task);
    }
}
