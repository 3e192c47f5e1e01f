using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Security;

namespace ObmeDor.Ssas.Common
{
    /// <summary>
    /// Where and how the modeller reaches an Analysis Services server (multidimensional or tabular) to publish and
    /// process cubes.
    /// </summary>
    public interface IAnalysisServicesServerConnectionInfo
    {
        string Server { get; }

        /// <summary>The account in domain\user form; empty when the service's own account connects.</summary>
        string UserName { get; }

        string Password { get; }

        /// <summary>Which account the connection signs in as.</summary>
        AnalysisServicesLoginType ConnectAsAccount { get; }

        IImpersonationCredentials ImpersonationCredentials { get; }

        /// <summary>Multidimensional or tabular (in-memory) server.</summary>
        StorageEngine StorageEngine { get; }

        int Timeout { get; }

        string DefaultCatalog { get; }

        bool RunQueryAsCurrentUser { get; }

        bool CacheQueryResults { get; }

        bool ShowHiddenObjects { get; }
    }
}
