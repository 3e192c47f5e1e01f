namespace GarmeFen.Core
{
    /// <summary>
    /// Whether the portal database can be reached; while it can't, settings come from the
    /// embedded defaults and the database-backed jobs wait.
    /// </summary>
    public interface IAppDatabaseOnlineStatus
    {
        bool IsOnline { get; }
    }

    public interface IAppDatabaseOnlineStatusUpdater
    {
        void SetStatus(bool isOnline);
    }
}
