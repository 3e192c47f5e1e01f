namespace GarmeFen.Core
{
    /// <summary>
    /// Told when the portal's database settings have been stored (the database was configured or
    /// changed), so that what was read from the former database is dropped or started again.
    /// </summary>
    public interface IDatabaseConfiguredObserver
    {
        void OnNext();
    }
}
