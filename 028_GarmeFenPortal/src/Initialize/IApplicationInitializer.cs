using Pelvazo.Web.Core;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The portal's start: checks the configured database against this build, upgrades it and moves
    /// <see cref="AppStartupStatus"/> on to Complete. Written from its callers (Global,
    /// ApplicationInitializationMiddleware, UpgradeController, DatabaseInitializer, AppInitialized).
    /// </summary>
    public interface IApplicationInitializer
    {
        /// <summary>
        /// Starts the initialization unless it is done or under way. A database that needs an
        /// upgrade is upgraded only when <paramref name="initializing"/> is set (the administrator
        /// confirmed it, or the database was just created); otherwise confirmation is asked for.
        /// </summary>
        InitializationResult InitializeIfRequired(bool initializing);

        /// <summary>Stores the external URL from the first request once the database is ready, if none is set.</summary>
        void EnsureExternalUrlInitialized(IRequest request);

        bool IsInitialized { get; }
        bool ApplicationRequiresUpgrade { get; }
        bool DatabaseIsTooOld { get; }
        bool DatabaseRequiresUpgrade { get; }
    }
}
