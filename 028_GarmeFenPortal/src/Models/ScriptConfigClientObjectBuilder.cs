/*
 * Provides a shared base for client objects that collect script configuration JSON from every
 * injected content source, with subclasses differing only by a name prefix. Build gathers each
 * source's {Prefix}ScriptConfig.json, followed by each source's {Prefix}BundleConfig.json when
 * bundling is enabled. It loads whatever content is found and returns the parsed objects as an
 * array. The three subclasses fix the prefix to Designer, Consumer and Upgrade.
 */
using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarmeFen.Portal.Helpers;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Content;
using Pelvazo.Web.Core.Scripts;

namespace GarmeFen.Portal.Models
{
    public abstract class ScriptConfigClientObjectBuilder : IClientObjectBuilder
    {
        private readonly IEnumerable<IContentSource> contentSources;
        private readonly PathContentProvider contentProvider;

        protected ScriptConfigClientObjectBuilder(IEnumerable<IContentSource> contentSources, PathContentProvider contentProvider, string prefix)
        {
            this.contentSources = contentSources;
            this.contentProvider = contentProvider;
            Prefix = prefix;
            CacheKey = string.Empty;
        }

        protected string Prefix { get; }

        /// <summary>
        /// With the prefix "Consumer" this yields "ConsumerScriptConfigs", so each subclass gets
        /// its own Id.
        /// </summary>
        public string Id => $"{Prefix}ScriptConfigs";

        public PelvazoCacheDependency CacheDependency { get;}

        public CacheExpireType CacheExpireType => CacheExpireType.Never;

        public string CacheKey {get;}

        public object Build()
        {
            // All script configs come before all bundle configs, and each group follows
            // content-source order. Content filtered out by NotDefaultOrEmpty is skipped before
            // parsing, and malformed JSON makes Build throw.
            return ScriptConfigs.Concat(BundleConfigs)
                .Select(path => contentProvider.Content(path))
                .NotDefaultOrEmpty()
                .Select(c =>
                {
                    using (var stream = c.CreateStream())
                    using (var reader = new StreamReader(stream))
                    using (var jsonReader = new JsonTextReader(reader))
                    {
                        return JObject.Load(jsonReader);
                    }
                })
                .ToArray();
        }

        /// <summary>
        /// This is computed on each access, so contentSources is enumerated afresh on every Build.
        /// A source with BasePath B and prefix Upgrade gives "B/UpgradeScriptConfig.json".
        /// </summary>
        private IEnumerable<string> ScriptConfigs => contentSources.Select(s => $"{s.BasePath}/{Prefix}ScriptConfig.json");

        /// <summary>
        /// The bundling switch is checked on each Build; when it is off, only the script configs
        /// are loaded.
        /// </summary>
        private IEnumerable<string> BundleConfigs => PortalSwitch.Bundling.Enabled ? contentSources.Select(s => $"{s.BasePath}/{Prefix}BundleConfig.json") : Enumerable.Empty<string>();

        public bool OverridesExisting => true;
    }

    [InstancePerDependency(AsImplementedInterfaces = false)]
    public class DesignerScriptConfigClientObjectBuilder : ScriptConfigClientObjectBuilder
    {
        /// <summary>
        /// The prefix must match the file names on disk, for example DesignerScriptConfig.json and
        /// DesignerBundleConfig.json.
        /// </summary>
        public DesignerScriptConfigClientObjectBuilder(IEnumerable<IContentSource> contentSources, PathContentProvider contentProvider) 
            : base(contentSources, contentProvider, "Designer")
        {
        }
    }

    [InstancePerDependency(AsImplementedInterfaces = false)]
    public class ConsumerScriptConfigClientObjectBuilder : ScriptConfigClientObjectBuilder
    {
        public ConsumerScriptConfigClientObjectBuilder(IEnumerable<IContentSource> contentSources, PathContentProvider contentProvider)
            : base(contentSources, contentProvider, "Consumer")
        {
        }
    }

    [InstancePerDependency(AsImplementedInterfaces = false)]
    public class UpgradeScriptConfigClientObjectBuilder : ScriptConfigClientObjectBuilder
    {
        public UpgradeScriptConfigClientObjectBuilder(IEnumerable<IContentSource> contentSources, PathContentProvider contentProvider)
            : base(contentSources, contentProvider, "Upgrade")
        {
        }
    }
}
