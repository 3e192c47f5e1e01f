/*
 * Contract for checks that are run on website inputs: the site name, the application pool name and
 * identity credentials, the port, and the physical path.
 */
using Microsoft.Web.Administration;

namespace Pelvazo.IisManager
{
    public interface IWebsiteValidator
    {
        void ValidateSiteName(string websiteName);

        void ValidateApplicationPoolIdentity(ProcessModelIdentityType identityType, string username, string password);

        void ValidateApplicationPoolName(string applicationPoolName);

        void ValidatePort(int port);

        void ValidatePhysicalPath(string physicalPath);
    }
}
