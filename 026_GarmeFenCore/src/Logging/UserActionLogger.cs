/*
 * Turns user actions on resources into started timed activities. Each public method picks the task
 * name and the details parts; Start turns those parts into one details string through the builder
 * and opens the activity, which goes back to the caller.
 */
using System.Linq;
using Pelvazo.ActivityLogging;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Logging;

/// <summary>
/// Logs the user's resource actions as timed activities of the activity log (the portal's settings-switched
/// activity logger decides whether they are kept), each named after the action, with the resource in its details.
/// </summary>
public class UserActionLogger : IUserActionLogger
{
    private readonly ITimedActivityLogger activityLogger;
    private readonly ILogDetailsStringBuilder details;

    public UserActionLogger(ITimedActivityLogger activityLogger, ILogDetailsStringBuilder details)
    {
        this.activityLogger = activityLogger;
        this.details = details;
    }

    public ITimedActivity Save(Resource resource) => Start("Save", Describe(resource.Properties));

    /// <summary>
    /// Starts with no details parts at all. SetDetails can put a resource into this activity's
    /// record afterwards, replacing whatever details it held.
    /// </summary>
    public ITimedActivity SaveAs() => Start("SaveAs");

    public void SetDetails(ITimedActivity activity, Resource resource) => activity.Record.Details = details.Build(Describe(resource.Properties));

    public ITimedActivity Delete(Resource resource) => Delete(resource.Properties);

    public ITimedActivity Delete(ResourceProperties resourceProperties) => Start("Delete", Describe(resourceProperties));

    public ITimedActivity Print(ResourceProperties resourceProperties) => Start("Print", Describe(resourceProperties));

    /// <summary>
    /// The file format goes in as a second details part, after the resource description.
    /// </summary>
    public ITimedActivity Export(Resource resource, string fileFormat) => Start("Export", Describe(resource.Properties), new { FileFormat = fileFormat });

    public ITimedActivity ExportPackage(IPreparedResourceSet resourceSet) =>
        Start("ExportPackage", new { Resources = resourceSet.Resources.Select(r => Describe(r.Properties)).ToList() });

    private ITimedActivity Start(string task, params object[] parts) => activityLogger.StartLog(task, details.Build(parts));

    /// <summary>
    /// The one resource shape used in every action's details: its id, its type and its folder path
    /// with its name.
    /// </summary>
    private static object Describe(ResourceProperties properties) =>
        new { ResourceId = properties.Id, properties.ResourceType, Path = properties.FolderPathWithName };
}
