using GarmeFen.Core.Initialization;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The points of the start (<see cref="AppStartupStatus"/>) that request handling checks against
    /// (RequestScopeFactory: user services only once the portal is <see cref="Responsive"/>). The portal
    /// answers users once its database is upgraded; the rest of the start may still be running then.
    /// </summary>
    public static class StartupStage
    {
        public const InitializationStatus Responsive = InitializationStatus.PersistenceUpgraded;
    }
}
