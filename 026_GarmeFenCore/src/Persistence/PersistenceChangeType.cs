/*
 * Change kind for profile events and cache invalidation, with fixed numeric values.
 */
namespace GarmeFen.Core.Persistence
{
    public enum PersistenceChangeType
    {
        Created = 0,
        Saved = 1,
        Deleted = 2
    }
}
