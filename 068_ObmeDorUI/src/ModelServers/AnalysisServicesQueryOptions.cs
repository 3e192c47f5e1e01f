/*
 * Query settings for a user-configured Analysis Services server. The timeout-only constructor
 * keeps the true defaults for running as the current user and for caching, and leaves
 * DefaultCatalog null and ShowHiddenObjects false. The five-argument constructor overwrites every
 * property, so those defaults do not apply there.
 */
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.ModelServers;

public class AnalysisServicesQueryOptions
{
    public bool RunQueryAsCurrentUser { get; set; } = true;
    public bool CacheQueryResults { get; set; } = true;

    public AnalysisServicesQueryOptions(DefaultQueryTimeoutSeconds defaultQueryTimeout)
    {
        Timeout = (int)defaultQueryTimeout;
    }
        
    public AnalysisServicesQueryOptions(bool runQueryAsCurrentUser, int timeout, bool cacheQueryResults,string defaultCatalog, bool showHiddenObjects)
    {
        RunQueryAsCurrentUser = runQueryAsCurrentUser;
        Timeout = timeout;
        CacheQueryResults = cacheQueryResults;
        DefaultCatalog = defaultCatalog;
        ShowHiddenObjects = showHiddenObjects;
    }

    public int Timeout { get; set; }
    public string DefaultCatalog { get; set; }
    public bool ShowHiddenObjects { get; set; }
}
