/*
 * One parameterless boolean answer about allowing offline data sources.
 */
namespace ObmeDor.Core.DataSources
{
    public interface IAllowOfflineDataSources
    {
        bool Allow();
    }
}
