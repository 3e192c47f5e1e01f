/*
 * Builds the "NodeScriptConfigs" client object: an array of JSON config objects for the node
 * packages found as subdirectories of the package content source. Build lists those subdirectories
 * once. When bundling is switched on it loads and parses each package's BundleConfig.json, then
 * appends one generated module-map object per package. The directory root is resolved from the app
 * path, and the source layout is preferred over the runtime layout.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Content;
using Pelvazo.Web.Core.Scripts;
using GarmeFen.Portal.Helpers;

namespace GarmeFen.Portal.Models
{
    [InstancePerDependency(AsImplementedInterfaces = false)]
    public class PelvazoNodeScriptConfigClientObjectBuilder : IClientObjectBuilder
    {
        private readonly PelvazoNodePackagesContentSource contentSource;
        private readonly PathContentProvider contentProvider;
        private readonly ApplicationAppPath appPath;

        public PelvazoNodeScriptConfigClientObjectBuilder(PelvazoNodePackagesContentSource contentSource, PathContentProvider contentProvider, ApplicationAppPath appPath)
        {
            this.contentSource = contentSource;
            this.contentProvider = contentProvider;
            this.appPath = appPath;
            CacheKey = string.Empty;
        }

        public string Id => "NodeScriptConfigs";
        public PelvazoCacheDependency CacheDependency { get;}
        public CacheExpireType CacheExpireType => CacheExpireType.Never;
        public string CacheKey { get; }

        public object Build()
        {
            // ToList makes the directory scan run once, so the bundle-config paths and the mapping
            // objects both come from the same listing.
            var directoriesInContentSource = GetDirectoriesInContentSource().ToList();
            // Parsed bundle configs come first, in directory order, followed by the mapping
            // objects. Content filtered out by NotDefaultOrEmpty is dropped before parsing, so a
            // package without a BundleConfig.json still gets its mapping.
            return GetBundleConfigPaths(directoriesInContentSource)
                .Select(path => contentProvider.Content(path))
                .NotDefaultOrEmpty()
                .Select(c =>
                {
                    using (var stream = c.CreateStream())
                    using (var reader = new StreamReader(stream))
                    using (var jsonReader = new JsonTextReader(reader))
                    {
                        // JObject.Load throws on malformed JSON or a non-object root, which fails
                        // the whole Build.
                        return JObject.Load(jsonReader);
                    }
                })
                .Concat(directoriesInContentSource.Select(CreateMappingConfig))
                .ToArray();
        }

        private IEnumerable<string> GetBundleConfigPaths(IEnumerable<string> directoriesInContentSource)
        {
            // The switch is read on every call, so with bundling off Build returns only mapping
            // objects.
            if (!PortalSwitch.Bundling.Enabled) return Enumerable.Empty<string>();

            // For example, directory "charts" gives "{BasePath}/charts/BundleConfig.json".
            return directoriesInContentSource.Select(dir => $"{contentSource.BasePath}/{dir}/BundleConfig.json");
        }

        private JObject CreateMappingConfig(string packageNameWithoutScope)
        {
            // Example: directory "charts" maps "@pelvazo/charts" to "{BasePath}/charts".
            var fullPackageName =  $"@pelvazo/{packageNameWithoutScope}";
            return new JObject
            {
                {"map", new JObject {{fullPackageName, new JValue($"{contentSource.BasePath}/{packageNameWithoutScope}")}}}
            };
        }

        /// <summary>
        /// Only directory names are returned, not full paths, because they serve as both package
        /// names and URL segments. An unresolved root gives an empty sequence and therefore an
        /// empty result array.
        /// </summary>
        private IEnumerable<string> GetDirectoriesInContentSource()
        {
            var path = GetContentSourcePath();
            if (path == null)
                return Enumerable.Empty<string>();

            return Directory
                .EnumerateDirectories(path)
                .Select(Path.GetFileName)
                .Select(name => name);
        }

        /// <summary>
        /// The source location is tried before the runtime one, so the source tree wins when both
        /// exist.
        /// </summary>
        private string GetContentSourcePath()
        {
            if (Directory.Exists(SourcePath))
                return SourcePath;

            if (Directory.Exists(RuntimePath))
                return RuntimePath;

            return null;
        }

        /// <summary>
        /// Goes up two levels from the app path using a Windows-style separator, then appends
        /// BasePath. GetFullPath collapses the ".." segments.
        /// </summary>
        private string SourcePath => Path.GetFullPath(Path.Combine((string)appPath, "..\\..", contentSource.BasePath));

        private string RuntimePath => Path.GetFullPath(Path.Combine((string)appPath, contentSource.RuntimePath));

        public bool OverridesExisting => true;
    }
}
