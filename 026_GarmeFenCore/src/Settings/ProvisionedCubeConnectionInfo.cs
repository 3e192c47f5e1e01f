/*
 * Holds the server, external server, user name and encrypted password for a provisioned cube
 * connection.
 */
namespace GarmeFen.Core.Settings
{
    public class ProvisionedCubeConnectionInfo
    {
        public string Server { get; set; }

        public string ExternalServer { get; set; }

        public string UserName { get; set; }

        public string EncryptedPassword { get; set; }
    }
}
