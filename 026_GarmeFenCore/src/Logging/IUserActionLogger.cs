/*
 * Starts timed activity records for user actions on resources: save, save as, delete, print and
 * export.
 */
using Pelvazo.ActivityLogging;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Logging;

public interface IUserActionLogger
{
    ITimedActivity Save(Resource resource);
    ITimedActivity SaveAs();
    /// <summary>
    /// Attaches a resource to an existing activity, such as one from SaveAs, which takes no
    /// resource itself.
    /// </summary>
    void SetDetails(ITimedActivity activity, Resource resource);
    ITimedActivity Delete(Resource resource);
    ITimedActivity Delete(ResourceProperties resourceProperties);
    ITimedActivity Print(ResourceProperties resourceProperties);
    ITimedActivity Export(Resource resource, string fileFormat);
    ITimedActivity ExportPackage(IPreparedResourceSet resourceSet);
}
