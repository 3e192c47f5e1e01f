using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql;

namespace ObmeDor.UI.Helper
{
    /// <summary>
    /// Registered as a single shared instance.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDataSourceLicenseUsagePersistence) })]
    public class DataSourceLicenseUsagePersistence : IDataSourceLicenseUsagePersistence
    {
        private readonly ZentaRelConnector _zentaRelConnector;

        public DataSourceLicenseUsagePersistence(ZentaRelConnector zentaRelConnector)
        {
            _zentaRelConnector = zentaRelConnector;
        }
    }
}
