/*
 * Startup stages in declared order: uninitialized, persistence upgrading, persistence upgraded,
 * then complete.
 */
namespace GarmeFen.Core.Initialization;

public enum InitializationStatus
{
    Uninitialized,
    PersistenceUpgrading,
    PersistenceUpgraded,
    Complete
}
