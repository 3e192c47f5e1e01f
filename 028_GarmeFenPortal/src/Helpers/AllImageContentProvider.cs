/*
 * Collects, once and on first use, every content path across all injected content listings that
 * ends in one of the listed image extensions. Sprite sheets are left out. The result is kept in a
 * Lazy, so the listings are only read when Images is first enumerated, and later calls reuse the
 * same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IAllImageContentProvider) })]
    public class AllImageContentProvider : IAllImageContentProvider
    {
        public AllImageContentProvider(IEnumerable<IContentListing> contentListings)
        {
            // The Lazy defaults to thread-safe execution, so concurrent first readers still run
            // FindAllImageContent only once.
            _images = new Lazy<IReadOnlyCollection<ContentPath>>(() => FindAllImageContent(contentListings));
        }

        public IEnumerable<ContentPath> Images => _images.Value;

        private readonly Lazy<IReadOnlyCollection<ContentPath>> _images;

        private static IReadOnlyCollection<ContentPath> FindAllImageContent(IEnumerable<IContentListing> contentListings)
        {
            // Matching is a case-insensitive suffix test, so "Logo.PNG" is kept while
            // "icons/sprite.svg" is dropped by the next filter.
            var imageExtensions = new[] { ".svg", ".png", ".gif", ".ico", ".jpg", };
            var images = contentListings.SelectMany(listing => listing.Content)
                .Where(c => imageExtensions.Any(ext => c.Path.EndsWith(ext, System.StringComparison.OrdinalIgnoreCase)))
                .Where(c => !c.Path.EndsWith("sprite.svg", System.StringComparison.OrdinalIgnoreCase))
                .ToList();
            return images;
        }
    }
}
