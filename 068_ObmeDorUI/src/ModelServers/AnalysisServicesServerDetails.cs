/*
 * Settable storage engine and server edition of an Analysis Services server, both starting at
 * their enum defaults.
 */
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.AnalyticEngine.AnalysisServices;

namespace ObmeDor.UI.ModelServers;

public class AnalysisServicesServerDetails : IServerEditionProvider
{
    public StorageEngine StorageEngine { get; set; }
    public ServerEdition ServerEdition { get; set; }
}
