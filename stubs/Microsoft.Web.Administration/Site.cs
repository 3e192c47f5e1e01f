// Stand-in for Microsoft.Web.Administration (IIS's configuration API, not served), written from this code base's
// callers: sites, their applications, virtual directories and bindings. A site's state is the running server's:
// reading or changing it needs the site to be committed.
using System.Net;

namespace Microsoft.Web.Administration
{
    public sealed class Site : ConfigurationElement
    {
        internal Site(ConfigurationNode node) : base(node)
        {
        }

        public string Name
        {
            get => Node.Get("name", "");
            set => Node.Values["name"] = value;
        }

        public long Id => Node.Get("id", 0L);

        public ApplicationCollection Applications => new ApplicationCollection(Node);

        public BindingCollection Bindings => new BindingCollection(Node.Child("bindings"));

        public ObjectState State => IisHost.GetSiteState(Id);

        public ObjectState Start()
        {
            IisHost.SetSiteState(Id, ObjectState.Started);
            return ObjectState.Started;
        }

        public ObjectState Stop()
        {
            IisHost.SetSiteState(Id, ObjectState.Stopped);
            return ObjectState.Stopped;
        }

        public void Delete() => Node.Remove();
    }

    public sealed class Application : ConfigurationElement
    {
        internal Application(ConfigurationNode node) : base(node)
        {
        }

        public string Path => Node.Get("path", "");

        public string ApplicationPoolName
        {
            get => Node.Get("applicationPool", "");
            set => Node.Values["applicationPool"] = value;
        }

        public VirtualDirectoryCollection VirtualDirectories => new VirtualDirectoryCollection(Node);

        public void Delete() => Node.Remove();
    }

    public sealed class VirtualDirectory : ConfigurationElement
    {
        internal VirtualDirectory(ConfigurationNode node) : base(node)
        {
        }

        public string PhysicalPath
        {
            get => Node.Get("physicalPath", "");
            set => Node.Values["physicalPath"] = value;
        }
    }

    /// <summary>A binding: its protocol and "address:port:host" information.</summary>
    public sealed class Binding : ConfigurationElement
    {
        internal Binding(ConfigurationNode node) : base(node)
        {
        }

        public string Protocol
        {
            get => Node.Get("protocol", "");
            set => Node.Values["protocol"] = value;
        }

        public string BindingInformation
        {
            get => Node.Get("bindingInformation", "");
            set => Node.Values["bindingInformation"] = value;
        }

        public string Host
        {
            get
            {
                // An IPv6 binding such as "[::1]:80:" splits into more than three parts, so here
                // it gives an empty Host and a null EndPoint. IIS reads the bracketed address.
                var parts = BindingInformation.Split(':');
                return parts.Length == 3 ? parts[2] : "";
            }
        }

        /// <summary>The address and port of an "address:port:host" binding; null for other forms.</summary>
        public IPEndPoint EndPoint
        {
            get
            {
                var parts = BindingInformation.Split(':');
                if (parts.Length != 3 || !int.TryParse(parts[1], out var port) || port < IPEndPoint.MinPort || port > IPEndPoint.MaxPort)
                    return null;
                if (parts[0] == "*" || parts[0] == "")
                    return new IPEndPoint(IPAddress.Any, port);
                return IPAddress.TryParse(parts[0], out var address) ? new IPEndPoint(address, port) : null;
            }
        }
    }
}
