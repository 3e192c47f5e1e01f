/*
 * A fallback data server factory that creates no resource, passes every connection test, and
 * supports neither cube servers nor warehouses.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Threading.Tasks;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.DataSource;
using Pelvazo.Web.Core.Resources.DataSource;

namespace GarmeFen.Portal.Helpers.Admin
{
    public class NullNewOrganizationDataServerFactory : INewOrganizationDataServerFactory
    {
        public Resource? CreateDataServerResource(NewDataServerConfig config)
        {
            return null;
        }

        public Task<TestConnectionsResult> TestConnection(NewDataServerConfig config)
        {
            return TestConnectionsResult.Pass.AsTask();
        }

        public bool SupportsCubeServer => false;
        public bool SupportsWarehouse => false;
        /// <summary>
        /// NewOrganizationDataServerFactoryProvider returns an instance of this type when none of
        /// its registered factories is licensed.
        /// </summary>
        public bool IsLicensed => true;
    }
}
