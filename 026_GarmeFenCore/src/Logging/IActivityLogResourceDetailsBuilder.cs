/*
 * Builds an activity log details object from a resource or from its properties.
 */
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Logging;

public interface IActivityLogResourceDetailsBuilder
{
    object Build(Resource resource);
    object Build(ResourceProperties resourceProperties);
}
