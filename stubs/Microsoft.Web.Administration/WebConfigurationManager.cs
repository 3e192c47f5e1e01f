// Stand-in for Microsoft.Web.Administration (IIS's configuration API, not served): reading a section of the
// running web application's configuration, and child elements and attribute values of it, as 085's upload size
// provider does. Sections come from the stand-in IIS host's committed configuration.
using System;

namespace Microsoft.Web.Administration
{
    public static class WebConfigurationManager
    {
        /// <summary>The section (e.g. "system.webServer/security/requestFiltering") as the application sees it.</summary>
        public static ConfigurationSection GetSection(string sectionPath)
        {
            var node = IisHost.Load(out _);
            foreach (var name in sectionPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                node = node.Child(name);
            return new ConfigurationSection(node);
        }
    }

    public partial class ConfigurationElement
    {
        public ConfigurationElement GetChildElement(string elementName) => new ConfigurationElement(Node.Child(elementName));

        /// <summary>The attribute's value; one that the configuration doesn't set can't be read here.</summary>
        public object GetAttributeValue(string attributeName) =>
            Node.Values.TryGetValue(attributeName, out var value)
                ? value
                : throw new InvalidOperationException($"The attribute '{attributeName}' is not set on '{Node.Name}'.");
    }
}
