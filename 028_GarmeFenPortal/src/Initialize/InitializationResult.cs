namespace GarmeFen.Portal
{
    /// <summary>
    /// What <see cref="IApplicationInitializer.InitializeIfRequired"/> found: written from the cases
    /// ApplicationInitializationMiddleware tells apart.
    /// </summary>
    public enum InitializationResult
    {
        /// <summary>Already initialized, or nothing to initialize yet (no database configured or online).</summary>
        NoInitializationRequired,
        /// <summary>The database upgrade and start were set going; the start page shows their progress.</summary>
        InitializationStarted,
        /// <summary>The database needs an upgrade an administrator has to confirm first (the upgrade page).</summary>
        ConfirmationRequired,
        /// <summary>The database was written by a newer build than this one.</summary>
        ApplicationRequiresUpgrade,
        /// <summary>The database is older than the oldest version this build can upgrade.</summary>
        DatabaseIsTooOld
    }
}
