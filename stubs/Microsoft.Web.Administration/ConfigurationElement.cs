// Stand-in for Microsoft.Web.Administration (IIS's configuration API, not served), written from this code base's
// callers: configuration elements, their attributes, location sections and the applicationHost configuration.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    public partial class ConfigurationElement
    {
        internal ConfigurationElement(ConfigurationNode node)
        {
            Node = node;
        }

        internal ConfigurationNode Node { get; }

        public object this[string attributeName]
        {
            // An unset attribute reads as null here, whereas IIS gives the schema default.
            get => Node.Get<object>(attributeName, null);
            set => Node.Values[attributeName] = value;
        }

        public ConfigurationAttributeCollection Attributes => new ConfigurationAttributeCollection(Node);
    }

    public sealed class ConfigurationAttributeCollection
    {
        private readonly ConfigurationNode _node;

        internal ConfigurationAttributeCollection(ConfigurationNode node)
        {
            _node = node;
        }

        public ConfigurationAttribute this[string attributeName] => new ConfigurationAttribute(_node, attributeName);
    }

    public sealed class ConfigurationAttribute
    {
        private readonly ConfigurationNode _node;
        private readonly string _name;

        internal ConfigurationAttribute(ConfigurationNode node, string name)
        {
            _node = node;
            _name = name;
        }

        public object Value
        {
            get => _node.Get<object>(_name, null);
            set => _node.Values[_name] = value;
        }
    }

    public enum OverrideMode
    {
        Inherit,
        Allow,
        Deny,
        Unknown
    }

    public sealed class ConfigurationSection : ConfigurationElement
    {
        internal ConfigurationSection(ConfigurationNode node) : base(node)
        {
        }

        public OverrideMode OverrideMode
        {
            get => Node.Get("overrideMode", OverrideMode.Inherit);
            set => Node.Values["overrideMode"] = value;
        }
    }

    /// <summary>The applicationHost configuration of a ServerManager: sections at location paths.</summary>
    public sealed class Configuration
    {
        private readonly ConfigurationNode _root;

        internal Configuration(ConfigurationNode root)
        {
            _root = root;
        }

        /// <summary>The section (e.g. "system.webServer/webSocket") at the location path, added when missing.</summary>
        public ConfigurationSection GetSection(string sectionPath, string locationPath)
        {
            var location = Locations(locationPath).FirstOrDefault();
            if (location == null)
            {
                location = _root.Add(new ConfigurationNode("location"));
                location.Values["path"] = locationPath;
            }

            var node = location;
            // Any section path is accepted here, and a section shows only what was set at this
            // very location. IIS throws for a section its schema lacks, and it reads values
            // inherited from parent paths.
            foreach (var name in sectionPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                node = node.Child(name);
            return new ConfigurationSection(node);
        }

        public void RemoveLocationPath(string locationPath)
        {
            foreach (var location in Locations(locationPath))
                location.Remove();
        }

        private IEnumerable<ConfigurationNode> Locations(string locationPath)
            => _root.ChildrenNamed("location").Where(l => string.Equals(l.Get("path", ""), locationPath, StringComparison.OrdinalIgnoreCase)).ToList();
    }
}
