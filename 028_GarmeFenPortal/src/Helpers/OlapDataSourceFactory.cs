/*
 * Turns a cube server config into a new OLAP data source resource. It starts from a default-filled
 * instance, sets the server and connect-as mode, and fills impersonation credentials only when an
 * alternate account is chosen.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.DataSources;
using Pelvazo.Security;
using Pelvazo.Web.Core.Models;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IOlapDataSourceFactory) })]
    public class OlapDataSourceFactory : IOlapDataSourceFactory
    {
        public OlapDataSource Create(DataServerCubeConfig config)
        {
            // The property builds a fresh instance on each read, so separate Create calls never
            // share a data source.
            var dataSource = OlapDataSourceWithDefaultValues;
            dataSource.Server = config.Server;

            dataSource.ConnectAsAccount = config.ConnectAs.ToServerModel();
            // For any other connect-as mode the credentials keep their defaults, and the config's
            // user name and password are ignored.
            if(config.ConnectAs == Pelvazo.Web.Core.Models.ConnectAsAccount.AlternateAccount)
            {
                // The combined domain and user name is split into its two parts for the
                // credential.
                dataSource.ImpersonationCredentials.Domain = config.DomainUserName.GetDomain();
                dataSource.ImpersonationCredentials.UserName = config.DomainUserName.GetUserName();
                dataSource.ImpersonationCredentials.Password = config.Password;
            }

            return dataSource;
        }

        static OlapDataSource OlapDataSourceWithDefaultValues
        {
            get
            {
                var olapResource = new OlapDataSource();
                ((Resource)olapResource).ApplyDefaults(null, null);
                olapResource.Name = new Core.Localization.LocalizableString(CubeServerText.NewOrganizationResourceName);
                return olapResource;
            }
        }
    }
}
