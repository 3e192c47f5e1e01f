namespace GarmeFen.Portal.Helpers
{
    /// <summary>Told by the application database monitor whenever the database's online status is checked.</summary>
    public interface IAppDatabaseOnlineObserver
    {
        void OnNext(bool isOnline);
    }
}
