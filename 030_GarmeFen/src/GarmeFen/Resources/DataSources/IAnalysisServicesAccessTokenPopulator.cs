/*
 * Applies access token authentication to an Analysis Services connection. One overload takes an
 * AMO Server and the other an ADOMD.NET connection, and both read the same server connection info.
 */
using Microsoft.AnalysisServices.AdomdClient;
using Microsoft.AnalysisServices.Core;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.DataSources
{
    public interface IAnalysisServicesAccessTokenPopulator
    {
        void WithAccessTokenAuth(Server server, ISimpleServerConnectionInfo connectionInfo);

        void WithAccessTokenAuth(AdomdConnection server, ISimpleServerConnectionInfo connectionInfo);
    }
}
