/*
 * Returns an Analysis Services security hash string for a database connection.
 */
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Olap
{
    public interface ICubeSecurityHashHelper
    {
        string AnalysisServicesSecurityHash(IDatabaseConnectionInfo connectionInfo);
    }
}
