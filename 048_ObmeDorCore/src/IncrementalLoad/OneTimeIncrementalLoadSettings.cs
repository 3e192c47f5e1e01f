/*
 * Settings for a one-time load, whose SynchronizesDeletes is always false.
 */
namespace ObmeDor.Core.IncrementalLoad
{
    public class OneTimeIncrementalLoadSettings : IIncrementalLoadSettings
    {
        public bool SynchronizesDeletes
        {
            get
            {
                return false;
            }
        }
    }
}
