/*
 * Two loading choices; AlwaysLoad is 0 and therefore default(DataLoadingStrategy).
 */
namespace ObmeDor.Core.IncrementalLoad
{
    public enum DataLoadingStrategy
    {
        AlwaysLoad,
        LoadOnce,
    }
}
