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

        IImpersonationCredentials ImpersonationCredentials { get; }

        int Timeout { get; }

        string DefaultCatalog { get; }

        bool RunQueryAsCurrentUser { get; }

        bool CacheQueryResults { get; }

        bool ShowHiddenObjects { get; }
    }
}
