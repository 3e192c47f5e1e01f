namespace Pelvazo.Utilities
{
    /// <summary>
    /// Decides, error by error, whether an operation is tried again and after what delay. Each run
    /// of an operation gets its own IRetryOperation, which holds that run's state.
    /// </summary>
    public interface IRetryStrategy
    {
        IRetryOperation CreateOperation();
    }
}
