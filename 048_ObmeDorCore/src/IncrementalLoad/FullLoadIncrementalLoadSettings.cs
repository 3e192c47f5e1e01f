/*
 * Settings for a full load, whose SynchronizesDeletes is always true.
 */
namespace ObmeDor.Core.IncrementalLoad
{
    public class FullLoadIncrementalLoadSettings : IIncrementalLoadSettings
    {
        public bool SynchronizesDeletes
        {
            get
            {
                return true;
            }
        }
    }
}
