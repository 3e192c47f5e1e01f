/*
 * Holds a user-configured Analysis Services cube server: its connection info plus the settings
 * summary and result of its last connection test. It exposes the storage engine read through that
 * connection info. CleanSensitiveInfo blanks the password in place on the shared connection info
 * object.
 */
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.Actions;

namespace ObmeDor.UI.ModelServers;

public partial class AnalysisServicesCubeServerState : IAnalysisServicesCubeServerState
{
    /// <summary>
    /// Connection info, the summary it was last tested with, then the last test result (the
    /// converter's order).
    /// </summary>
    public AnalysisServicesCubeServerState(AnalysisServicesServerConnectionInfo connectionInfo,
        AnalysisServicesServerConnectionInfoSettingSummary lastCubeTestConnectionSettingSummary, ActionResult lastKnownConnectionStatus)
    {
        ConnectionInfo = connectionInfo;
        LastCubeTestConnectionSettingSummary = lastCubeTestConnectionSettingSummary;
        LastKnownConnectionStatus = lastKnownConnectionStatus;
    }

    /// <summary>
    /// Starts an untested server: both test fields are null. Every part is new and empty except the
    /// query timeout, which is taken from the setting.
    /// </summary>
    public AnalysisServicesCubeServerState(DefaultQueryTimeoutSeconds defaultQueryTimeout) : this(
        new AnalysisServicesServerConnectionInfo(
            new AnalysisServicesServerConnectionInfoState(),
            new AnalysisServicesQueryOptions(defaultQueryTimeout),
            new AnalysisServicesServerDetails(),
            new AnalysisServicesProcessingOptions()),
        null,
        null)
    {

    }
    public AnalysisServicesServerConnectionInfoSettingSummary LastCubeTestConnectionSettingSummary { get; set; }
    public AnalysisServicesServerConnectionInfo ConnectionInfo { get; }
    public ActionResult LastKnownConnectionStatus { get; set; }

    public void CleanSensitiveInfo()
    {
        ConnectionInfo.Password = string.Empty;
    }

    public StorageEngine StorageEngine => ConnectionInfo.StorageEngine;
}
