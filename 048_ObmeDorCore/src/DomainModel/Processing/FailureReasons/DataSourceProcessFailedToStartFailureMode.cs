/*
 * Holds failure mode strings for a data source process that does not start; each value spells its
 * own constant name, and because they are const, their values are compiled into every assembly
 * that references them.
 */
namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    public static class DataSourceProcessFailedToStartFailureMode
    {
        public const string DataSourceChannelOrProcessFailedToStartInTime = "DataSourceChannelOrProcessFailedToStartInTime";
        public const string DataSourceHostProcessStartupTimedOut = "DataSourceHostProcessStartupTimedOut";
        public const string DataGatewayRefusedToStartDataSourceHostProcess = "DataGatewayRefusedToStartDataSourceHostProcess";
    }
}
