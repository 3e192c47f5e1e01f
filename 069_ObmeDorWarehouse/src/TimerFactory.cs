/*
 * Each call returns a new Stopwatch-backed Timer, so callers never share elapsed time.
 */
namespace ObmeDor.Warehouse
{
    internal class TimerFactory : ITimerFactory
    {
        public ITimer Create()
        {
            return new Timer();
        }
    }
}
