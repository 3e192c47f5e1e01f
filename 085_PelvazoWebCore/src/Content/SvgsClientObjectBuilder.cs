/*
 * Supplies the client object with id "SvgSprites": the paths of every content item, across all
 * injected listings, whose relative path is exactly "Images/sprite.svg".
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Scripts;

namespace Pelvazo.Web.Core.Content
{
    [SingleInstance(As = new[] { typeof(SvgsClientObjectBuilder), typeof(IClientObjectBuilder) })]
    public class SvgsClientObjectBuilder : IClientObjectBuilder
    {
        private readonly IEnumerable<IContentListing> _contentListings;

        public SvgsClientObjectBuilder(IEnumerable<IContentListing> contentListings)
        {
            _contentListings = contentListings;
        }

        public string Id => "SvgSprites";

        public PelvazoCacheDependency CacheDependency => CacheDependencies.Manual;

        public CacheExpireType CacheExpireType => CacheExpireType.Slide;

        public string CacheKey => string.Empty;

        public bool OverridesExisting => true;

        public object Build()
        {
            // The comparison is exact and case-sensitive. The query is returned unevaluated, so
            // the listings are read when the result is enumerated.
            return _contentListings
                .SelectMany(l => l.Content)
                .Where(c => c.RelativePath == "Images/sprite.svg")
                .Select(c => c.Path);
        }
    }
}
