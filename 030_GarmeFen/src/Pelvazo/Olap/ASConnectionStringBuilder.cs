/*
 * Assembles Analysis Services connection strings in layers. SystemConnectionString appends a fixed
 * connect timeout, and the product name as application name, to the server's configured string.
 * UserConnectionString then adds the database as initial catalog, fixed session options and the
 * cube security segment. CubeSecurityString joins the CustomData segment with parameters from the
 * security parameter provider, or contributes nothing when the connecting user's own cube security
 * is requested. Registered as a single instance whose two collaborators are set once in the
 * constructor.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Text;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Olap
{
    [SingleInstance(As = new[] { typeof(IASConnectionStringBuilder) })]
    public class ASConnectionStringBuilder : IASConnectionStringBuilder
    {
        private ICubeConnectionStringSecurityParameterProvider cubeConnectionStringSecurityParameterProvider;
        private ICubeCustomDataStringBuilder customDataStringBuilder;


        public ASConnectionStringBuilder(
            ICubeConnectionStringSecurityParameterProvider cubeConnectionStringSecurityParameterProvider,
            ICubeCustomDataStringBuilder customDataStringBuilder
        )
        {
            this.cubeConnectionStringSecurityParameterProvider = cubeConnectionStringSecurityParameterProvider;
            this.customDataStringBuilder = customDataStringBuilder;
        }

        public string SystemConnectionString(ISimpleServerConnectionInfo serverConnectionInfo)
        {
            // An empty configured connection string yields null, which UserConnectionString passes
            // through unchanged rather than adding options to it.
            if (!serverConnectionInfo.ConnectionString.IsNotEmpty())
            {
                return null;
            }

            return serverConnectionInfo.ConnectionString + string.Format("Connect Timeout={0};Application Name={1};",
                    5, ProductInformation.Current.ProductName);
        }

        public string UserConnectionString(IDatabaseConnectionInfo databaseConnectionInfo, bool useConnectionUserCubeSecurity = false)
        {
            string connectionString = SystemConnectionString(databaseConnectionInfo.ServerConnectionInfo);

            if (connectionString != null)
            {
                // These session options are the same for every user connection, and the security
                // segment is appended after them.
                connectionString = connectionString + "initial catalog=" + databaseConnectionInfo.DatabaseName + ";" + 
                               "MDX Missing Member Mode=Error;Optimize Response=2;Auto Synch Period=300000;";
                connectionString += CubeSecurityString(databaseConnectionInfo, useConnectionUserCubeSecurity);
            }

            return connectionString;
        }

        public string CubeSecurityString(IDatabaseConnectionInfo connectionInfo, bool useConnectionUserCubeSecurity = false)
        {
            if (useConnectionUserCubeSecurity)
            {
                // We don't want to use standard cube security.
                return string.Empty;
            }

            // The CustomData segment comes first and is empty when the connection does not run
            // queries as the current user. The provider's parameters follow it.
            return customDataStringBuilder.Build(connectionInfo.ServerConnectionInfo) + 
                cubeConnectionStringSecurityParameterProvider.Get(connectionInfo);
        }
    }
    
}
