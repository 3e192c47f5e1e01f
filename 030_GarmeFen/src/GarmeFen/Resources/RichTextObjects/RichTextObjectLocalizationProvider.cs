using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Localization.ResourceLocalization;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.RichTextObjects
{
    /// <summary>
    /// Provides knowledge on where to find localizable strings in <see cref="RichTextObject"/> instances.
    /// </summary>
    public
    class
        RichTextObjectLocalizationProvider
        :
        IResourceLocalizationProvider<RichTextObject>
    {
        /// <summary>
        /// Supplies the general resource strings. The second provider supplies those found in the
        /// HTML content.
        /// </summary>
        private IResourceLocalizationProvider<Resource> _resourceLocalization;
        private IRichTextObjectContentLocalizationProvider _contentLocalization;

        /// <summary>
        /// Creates a new RichTextObjectLocalizationProvider.
        /// </summary>
        public
        RichTextObjectLocalizationProvider(IResourceLocalizationProvider<Resource> resourceLocalization, IRichTextObjectContentLocalizationProvider contentLocalization)
        {
            _resourceLocalization = resourceLocalization;
            _contentLocalization = contentLocalization;
        }

        /// <summary>
        /// Yields localizable strings demanded by <paramref name="resource"/>.
        /// </summary>
        public IEnumerable<ILocalizableString> LocalizableStrings(RichTextObject resource)
        {
            // Resource-level strings come first, then content strings. Concat is deferred, so
            // neither provider is queried until the result is enumerated.
            return _resourceLocalization.LocalizableStrings(resource).Concat(_contentLocalization.LocalizableStringsInContent(resource));
        }
    }
}
