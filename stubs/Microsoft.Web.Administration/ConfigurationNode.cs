// Stand-in for IIS (not rebuilt here), part of the Microsoft.Web.Administration stand-in: one element of the
// in-memory applicationHost configuration (a name, attribute values and child elements), and the host that holds
// the committed configuration and the run-time state of sites and application pools.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    internal sealed class ConfigurationNode
    {
        public ConfigurationNode(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public ConfigurationNode Parent { get; private set; }

        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>(StringComparer.Ordinal);

        public List<ConfigurationNode> Children { get; } = new List<ConfigurationNode>();

        public T Get<T>(string attributeName, T defaultValue)
            => Values.TryGetValue(attributeName, out var value) && value != null ? (T)value : defaultValue;

        public IEnumerable<ConfigurationNode> ChildrenNamed(string name) => Children.Where(c => c.Name == name).ToList();

        /// <summary>The first child of that name, added when there is none.</summary>
        public ConfigurationNode Child(string name) => Children.FirstOrDefault(c => c.Name == name) ?? Add(new ConfigurationNode(name));

        public ConfigurationNode Add(ConfigurationNode child)
        {
            child.Parent?.Children.Remove(child);
            child.Parent = this;
            Children.Add(child);
            return child;
        }

        public void Remove()
        {
            Parent?.Children.Remove(this);
            Parent = null;
        }

        public ConfigurationNode Clone()
        {
            var clone = new ConfigurationNode(Name);
            foreach (var pair in Values)
                clone.Values.Add(pair.Key, pair.Value);
            foreach (var child in Children)
                clone.Add(child.Clone());
            return clone;
        }
    }

    /// <summary>
    /// The web server of this machine: the committed configuration every new ServerManager reads, and whether each
    /// committed site and application pool runs. New sites and pools start when they are committed.
    /// </summary>
    internal static class IisHost
    {
        private static readonly object Gate = new object();
        private static ConfigurationNode _committed = NewConfiguration();
        private static int _version;
        private static readonly Dictionary<long, ObjectState> SiteStates = new Dictionary<long, ObjectState>();
        private static readonly Dictionary<string, ObjectState> PoolStates = new Dictionary<string, ObjectState>(StringComparer.OrdinalIgnoreCase);

        private static ConfigurationNode NewConfiguration()
        {
            var root = new ConfigurationNode("configuration");
            var applicationHost = root.Child("system.applicationHost");
            applicationHost.Child("sites");
            applicationHost.Child("applicationPools");
            return root;
        }

        /// <summary>A copy of the committed configuration, and the version it is.</summary>
        public static ConfigurationNode Load(out int version)
        {
            lock (Gate)
            {
                version = _version;
                return _committed.Clone();
            }
        }

        /// <summary>
        /// Replaces the committed configuration with one read at the given version, and gives the new version;
        /// fails when another commit came in between.
        /// </summary>
        public static int Commit(ConfigurationNode configuration, int readVersion)
        {
            lock (Gate)
            {
                if (readVersion != _version)
                    throw new InvalidOperationException("The configuration has been changed by another program since it was read; the changes cannot be committed.");
                _committed = configuration.Clone();
                _version++;
                var siteIds = Sites(_committed).Select(s => s.Get("id", 0L)).ToList();
                foreach (var id in SiteStates.Keys.Except(siteIds).ToList())
                    SiteStates.Remove(id);
                foreach (var id in siteIds.Where(id => !SiteStates.ContainsKey(id)))
                    SiteStates[id] = ObjectState.Started;

                var poolNames = Pools(_committed).Select(p => p.Get("name", "")).ToList();
                foreach (var name in PoolStates.Keys.Where(n => !poolNames.Contains(n, StringComparer.OrdinalIgnoreCase)).ToList())
                    PoolStates.Remove(name);
                foreach (var name in poolNames.Where(n => !PoolStates.ContainsKey(n)))
                    PoolStates[name] = ObjectState.Started;
                return _version;
            }
        }

        public static IEnumerable<ConfigurationNode> Sites(ConfigurationNode configuration)
            => configuration.Child("system.applicationHost").Child("sites").ChildrenNamed("site");

        public static IEnumerable<ConfigurationNode> Pools(ConfigurationNode configuration)
            => configuration.Child("system.applicationHost").Child("applicationPools").ChildrenNamed("add");

        public static ObjectState GetSiteState(long id)
        {
            lock (Gate)
                return SiteStates.TryGetValue(id, out var state) ? state : throw NotRunning("site", id.ToString());
        }

        public static void SetSiteState(long id, ObjectState state)
        {
            lock (Gate)
            {
                if (!SiteStates.ContainsKey(id)) throw NotRunning("site", id.ToString());
                SiteStates[id] = state;
            }
        }

        public static ObjectState GetPoolState(string name)
        {
            lock (Gate)
                return name != null && PoolStates.TryGetValue(name, out var state) ? state : throw NotRunning("application pool", name);
        }

        public static void SetPoolState(string name, ObjectState state)
        {
            lock (Gate)
            {
                if (name == null || !PoolStates.ContainsKey(name)) throw NotRunning("application pool", name);
                PoolStates[name] = state;
            }
        }

        private static Exception NotRunning(string kind, string key)
            => new InvalidOperationException($"The {kind} '{key}' is not known to the running web server; commit it first.");
    }
}
