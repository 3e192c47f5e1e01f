/*
 * Decides whether drill-through is allowed for the given resource properties.
 */
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security;

public interface IDrillThroughSecurityChecker
{
	bool CanDrillThrough(ResourceProperties resourceProperties);
}
