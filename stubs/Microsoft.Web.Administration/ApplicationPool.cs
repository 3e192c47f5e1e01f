// Stand-in for Microsoft.Web.Administration (IIS's configuration API, not served), written from this code base's
// callers: application pools with their process model and recycling settings. A pool's state is the running
// server's: reading or changing it needs the pool to be committed under its name.
using System;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// An unset attribute reads here as the fixed fallback in its getter, such as an empty
    /// ManagedRuntimeVersion. IIS instead takes it from the applicationPoolDefaults element of the
    /// applicationHost configuration, and after that from the schema.
    /// </summary>
    public sealed class ApplicationPool : ConfigurationElement
    {
        internal ApplicationPool(ConfigurationNode node) : base(node)
        {
        }

        public string Name
        {
            get => Node.Get("name", "");
            set => Node.Values["name"] = value;
        }

        public string ManagedRuntimeVersion
        {
            get => Node.Get("managedRuntimeVersion", "");
            set => Node.Values["managedRuntimeVersion"] = value;
        }

        public bool Enable32BitAppOnWin64
        {
            get => Node.Get("enable32BitAppOnWin64", false);
            set => Node.Values["enable32BitAppOnWin64"] = value;
        }

        public ApplicationPoolProcessModel ProcessModel => new ApplicationPoolProcessModel(Node.Child("processModel"));

        public ApplicationPoolRecycling Recycling => new ApplicationPoolRecycling(Node.Child("recycling"));

        public ObjectState State => IisHost.GetPoolState(Name);

        public ObjectState Start()
        {
            IisHost.SetPoolState(Name, ObjectState.Started);
            return ObjectState.Started;
        }

        public ObjectState Stop()
        {
            IisHost.SetPoolState(Name, ObjectState.Stopped);
            return ObjectState.Stopped;
        }

        public void Delete() => Node.Remove();
    }

    public sealed class ApplicationPoolProcessModel : ConfigurationElement
    {
        internal ApplicationPoolProcessModel(ConfigurationNode node) : base(node)
        {
        }

        public ProcessModelIdentityType IdentityType
        {
            get => Node.Get("identityType", ProcessModelIdentityType.ApplicationPoolIdentity);
            set => Node.Values["identityType"] = value;
        }

        public string UserName
        {
            get => Node.Get("userName", "");
            set => Node.Values["userName"] = value;
        }

        public string Password
        {
            get => Node.Get("password", "");
            set => Node.Values["password"] = value;
        }

        public TimeSpan IdleTimeout
        {
            get => Node.Get("idleTimeout", TimeSpan.FromMinutes(20));
            set => Node.Values["idleTimeout"] = value;
        }

        public bool LoadUserProfile
        {
            get => Node.Get("loadUserProfile", false);
            set => Node.Values["loadUserProfile"] = value;
        }
    }

    public sealed class ApplicationPoolRecycling : ConfigurationElement
    {
        internal ApplicationPoolRecycling(ConfigurationNode node) : base(node)
        {
        }

        public ApplicationPoolPeriodicRestart PeriodicRestart => new ApplicationPoolPeriodicRestart(Node.Child("periodicRestart"));
    }

    public sealed class ApplicationPoolPeriodicRestart : ConfigurationElement
    {
        internal ApplicationPoolPeriodicRestart(ConfigurationNode node) : base(node)
        {
        }

        public TimeSpan Time
        {
            get => Node.Get("time", TimeSpan.FromMinutes(1740));
            set => Node.Values["time"] = value;
        }
    }
}
