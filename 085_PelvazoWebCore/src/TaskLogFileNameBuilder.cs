/*
 * Builds file names for task log downloads from the source name, the queue time, and either the
 * trigger or the task id, ending in a fixed suffix.
 */
namespace Pelvazo.Web.Core;

using System.Collections.Generic;
using System.Linq;
using global::Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using Pelvazo.Web.Core.Models.BackgroundTasks;
using Pelvazo.Collections;
using Pelvazo.Text;

[SingleInstance(As = [typeof(ITaskLogFileNameBuilder)])]
public class TaskLogFileNameBuilder : ITaskLogFileNameBuilder
{
    private const string FileNameLastPart = "Log.txt";

    public string Build(ITask task)
    {
        IEnumerable<string> fileNameParts = FileNameParts(task).NotNull();
        return fileNameParts.Select(part => part.EscapeForWindowsFileName()).Join(" - ");
    }

    public string BuildTechnicalProcessLog(ITask task)
    {
        IEnumerable<string> fileNameParts = TechnicalLogFileNameParts(task).NotNull();
        // Parts are joined with a bare hyphen and every space is removed afterwards, including
        // spaces inside the source name and the one between date and time in the timestamp.
        return fileNameParts.Select(part => part.EscapeForWindowsFileName()).Join("-").Replace(" ", "");
    }

    private static IEnumerable<string> FileNameParts(ITask task)
    {
        yield return task.SourceName;
        // The "u" format is the universal sortable form, so names for the same source sort by
        // queue time.
        yield return task.QueuedTime.ToString("u");
        yield return task.Trigger;
        yield return FileNameLastPart;
    }

    private static IEnumerable<string> TechnicalLogFileNameParts(ITask task)
    {
        yield return task.SourceName;
        yield return task.QueuedTime.ToString("u");
        // The task id stands in place of the trigger, so technical log names differ for each task.
        yield return task.Id.Value.ToString();
        yield return FileNameLastPart;
    }
}
