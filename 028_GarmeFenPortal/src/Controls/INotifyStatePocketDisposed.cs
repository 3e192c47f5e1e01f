namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// A state pocket entry that is told (Dispose) when it is removed from its pocket or the
    /// pocket is cleared.
    /// </summary>
    public interface INotifyStatePocketDisposed : IDisposable
    {
    }
}
