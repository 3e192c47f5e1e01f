// Stand-in for Microsoft.Web.Administration (IIS's configuration API, not served), written from this code base's
// callers: a ServerManager reads a copy of the web server's committed configuration; its changes reach the server
// (and every ServerManager made later) when CommitChanges is called, which fails when another ServerManager committed
// since this one read. Starting and stopping act on the server at once.
using System;

namespace Microsoft.Web.Administration
{
    public enum ObjectState
    {
        Starting,
        Started,
        Stopping,
        Stopped,
        Unknown
    }

    public enum ProcessModelIdentityType
    {
        LocalSystem,
        LocalService,
        NetworkService,
        SpecificUser,
        ApplicationPoolIdentity
    }

    public class ServerManager : IDisposable
    {
        private readonly ConfigurationNode _configuration;
        private int _version;

        public ServerManager()
        {
            _configuration = IisHost.Load(out _version);
        }

        public SiteCollection Sites => new SiteCollection(_configuration.Child("system.applicationHost").Child("sites"));

        public ApplicationPoolCollection ApplicationPools => new ApplicationPoolCollection(_configuration.Child("system.applicationHost").Child("applicationPools"));

        public Configuration GetApplicationHostConfiguration() => new Configuration(_configuration);

        public void CommitChanges() => _version = IisHost.Commit(_configuration, _version);

        public void Dispose()
        {
        }
    }
}
