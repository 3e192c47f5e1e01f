/*
 * Areas of the portal cache that can be named when clearing or invalidating, with All as the first
 * member, value 0.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Helpers
{
    [TypeScriptEnum]
    public enum CacheArea
    {
        All,
        ActiveDirectory,
        BackgroundTasks,
        Cube,
        Database,
        ExternalServices,
        Language,
        License,
        Manual,
        OnlineContent,
        Resource,
        Security,
        Theme,
        UserCache,
        UserProfile
    }
}
