/*
 * Query settings for a provisioned Analysis Services server, with no caching option. The
 * timeout-only constructor takes the setting's Value and keeps RunQueryAsCurrentUser true. The
 * four-argument constructor overwrites every property.
 */
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.ModelServers;

public class ProvisionedAnalysisServicesQueryOptions
{
    public bool RunQueryAsCurrentUser { get; set; } = true;

    public ProvisionedAnalysisServicesQueryOptions(DefaultQueryTimeoutSeconds defaultQueryTimeout)
    {
        Timeout = defaultQueryTimeout.Value;
    }

    public ProvisionedAnalysisServicesQueryOptions(bool runQueryAsCurrentUser, int timeout,string defaultCatalog, bool showHiddenObjects)
    {
        RunQueryAsCurrentUser = runQueryAsCurrentUser;
        Timeout = timeout;
        DefaultCatalog = defaultCatalog;
        ShowHiddenObjects = showHiddenObjects;
    }

    public int Timeout { get; set; }
    public string DefaultCatalog { get; set; }
    public bool ShowHiddenObjects { get; set; }
}
