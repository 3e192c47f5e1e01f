/*
 * Factory whose one method returns a new ITimer.
 */
namespace ObmeDor.Warehouse
{
    public interface ITimerFactory
    {
        ITimer Create();
    }
}
