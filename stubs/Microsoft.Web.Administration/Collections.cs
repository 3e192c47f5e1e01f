// Stand-in for Microsoft.Web.Administration (IIS's configuration API, not served), written from this code base's
// callers: the element collections of sites, applications, virtual directories, bindings and application pools.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    public abstract class ConfigurationElementCollectionBase<T> : IEnumerable<T> where T : ConfigurationElement
    {
        private readonly string _elementName;
        private readonly Func<ConfigurationNode, T> _wrap;

        internal ConfigurationElementCollectionBase(ConfigurationNode node, string elementName, Func<ConfigurationNode, T> wrap)
        {
            Node = node;
            _elementName = elementName;
            _wrap = wrap;
        }

        internal ConfigurationNode Node { get; }

        public T this[int index] => _wrap(Node.ChildrenNamed(_elementName).ElementAt(index));

        /// <summary>A new element of this collection, not yet added to it.</summary>
        public T CreateElement() => _wrap(new ConfigurationNode(_elementName));

        /// <summary>
        /// This adds the element with no check for an existing entry of the same key. IIS refuses a
        /// duplicate, such as a second pool or site with the same name.
        /// </summary>
        public T Add(T element)
        {
            Node.Add(element.Node);
            return element;
        }

        public IEnumerator<T> GetEnumerator() => Node.ChildrenNamed(_elementName).Select(_wrap).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class SiteCollection : ConfigurationElementCollectionBase<Site>
    {
        internal SiteCollection(ConfigurationNode node) : base(node, "site", n => new Site(n))
        {
        }

        /// <summary>A new site with the next free id, one http binding on all addresses and a root application.</summary>
        public Site Add(string name, string physicalPath, int port)
        {
            var site = CreateElement();
            site.Node.Values["name"] = name;
            site.Node.Values["id"] = this.Select(s => s.Id).DefaultIfEmpty(0).Max() + 1;

            var binding = site.Bindings.CreateElement();
            binding.Protocol = "http";
            binding.BindingInformation = "*:" + port + ":";
            site.Bindings.Add(binding);

            var application = site.Applications.CreateElement();
            application.Node.Values["path"] = "/";
            var virtualDirectory = application.VirtualDirectories.CreateElement();
            virtualDirectory.Node.Values["path"] = "/";
            virtualDirectory.PhysicalPath = physicalPath;
            application.VirtualDirectories.Add(virtualDirectory);
            site.Applications.Add(application);

            return Add(site);
        }
    }

    public sealed class ApplicationCollection : ConfigurationElementCollectionBase<Application>
    {
        internal ApplicationCollection(ConfigurationNode node) : base(node, "application", n => new Application(n))
        {
        }
    }

    public sealed class VirtualDirectoryCollection : ConfigurationElementCollectionBase<VirtualDirectory>
    {
        internal VirtualDirectoryCollection(ConfigurationNode node) : base(node, "virtualDirectory", n => new VirtualDirectory(n))
        {
        }
    }

    public sealed class BindingCollection : ConfigurationElementCollectionBase<Binding>
    {
        internal BindingCollection(ConfigurationNode node) : base(node, "binding", n => new Binding(n))
        {
        }
    }

    public sealed class ApplicationPoolCollection : ConfigurationElementCollectionBase<ApplicationPool>
    {
        internal ApplicationPoolCollection(ConfigurationNode node) : base(node, "add", n => new ApplicationPool(n))
        {
        }

        public ApplicationPool Add(string name)
        {
            var pool = CreateElement();
            pool.Name = name;
            return Add(pool);
        }
    }
}
