/*
 * Turns a task into the display summary record by combining the task's own fields with lookups
 * from injected services. The clock is read once per build. Each summary field is filled by a
 * small helper. The trigger caption merges the trigger and its options, and the source name
 * prefers current resource properties over the name stored on the task. The icon is looked up in
 * the view index by resource type, and each failure context is mapped to a localized reason with a
 * help link.
 */
namespace Pelvazo.Web.Core.Models.BackgroundTasks;

using System.Linq;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources;
using Pelvazo.Text;
using Pelvazo.Time;
using Pelvazo.Web.Core.Resources;
using static GarmeFen.Core.HelpUrlGenerator;

public class BackgroundTaskSummaryModelBuilder : IBackgroundTaskSummaryModelBuilder
{
    private readonly IInsecureResourceService insecureResourceService;
    private readonly IClock clock;
    private readonly ITaskFailureReasonProvider failureReasonProvider;
    private readonly IResourceViewIndex resourceViewIndex;
    private readonly ICultureProvider cultures;

    public BackgroundTaskSummaryModelBuilder(
        IInsecureResourceService insecureResourceService,
        IClock clock,
        ITaskFailureReasonProvider failureReasonProvider,
        IResourceViewIndex resourceViewIndex,
        ICultureProvider cultures
    )
    {
        this.insecureResourceService = insecureResourceService;
        this.clock = clock;
        this.failureReasonProvider = failureReasonProvider;
        this.resourceViewIndex = resourceViewIndex;
        this.cultures = cultures;
    }

    public BackgroundTaskSummaryModel Build(ITask task)
    {
        // Status timing is computed against a single clock reading, so duration, start time and
        // previous status all describe the same moment.
        StatusTimeDetails statusTimeDetails = task.GetStatusTimeDetails(clock.UtcNow);

        return new BackgroundTaskSummaryModel(
            Id: task.Id.Value,
            SourceId: task.SourceId,
            TriggerCaption: BuildTriggerCaption(task),
            Status: task.Status,
            IsFinished: task.Status.IsFinished(),
            StatusDurationMilliseconds: GetStatusDurationMilliseconds(statusTimeDetails.StatusDuration),
            PreviousStatus: statusTimeDetails.PreviousStatus,
            Attempts: task.NumberOfAttempts,
            SourceName: GetSourceName(task),
            IconContentPath: GetSourceIconUrl(task.ResourceTypeName),
            StatusStartTime: statusTimeDetails.StatusStartTime,
            FailureReasons: task.FailureReasons.Select(GetFailureReason).ToList()
        );
    }

    private static string BuildTriggerCaption(ITask task)
    {
        // When only one of trigger and options has text, that one is used alone, and null becomes
        // an empty string.
        if (task.TriggerOptions.IsNullOrEmpty())
            return task.Trigger ?? string.Empty;

        if (task.Trigger.IsNullOrEmpty())
            return task.TriggerOptions ?? string.Empty;

        // With both present, the trigger is on the first line and the options on the second.
        return $"{task.Trigger}{Environment.NewLine}{task.TriggerOptions}";
    }

    private static long GetStatusDurationMilliseconds(TimeSpan statusDuration)
    {
        // The cast truncates toward zero, so a duration of 1500.9 ms becomes 1500.
        return (long) statusDuration.TotalMilliseconds;
    }

    private string GetSourceName(ITask task)
    {
        ResourceProperties? sourceProperties = insecureResourceService.GetResourceProperties(task.SourceId);

        // When there are no properties for the source id, the name recorded on the task is used
        // instead.
        if (sourceProperties is null)
            return task.SourceName;

        return sourceProperties.Name.Value;
    }

    private ContentPath GetSourceIconUrl(string resourceTypeName)
    {
        return resourceViewIndex[resourceTypeName].IconPath();
    }

    private TaskFailureReasonViewModel GetFailureReason(ITaskFailureContext failureDetails)
    {
        ITaskFailureReason failureReason = failureReasonProvider.GetFailureReason(failureDetails);

        return new TaskFailureReasonViewModel
        {
            Category = failureReason.Category,
            Link = ForError(failureReason.HelpCode),
            Message = failureReason.GetMessage(cultures.CultureSet)
        };
    }
}
