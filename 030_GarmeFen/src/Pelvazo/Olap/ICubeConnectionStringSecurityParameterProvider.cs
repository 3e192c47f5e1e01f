/*
 * Returns a security parameter string for a database connection.
 */
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Olap
{
    public interface ICubeConnectionStringSecurityParameterProvider
    {
        string Get(IDatabaseConnectionInfo connectionInfo);
    }
}
