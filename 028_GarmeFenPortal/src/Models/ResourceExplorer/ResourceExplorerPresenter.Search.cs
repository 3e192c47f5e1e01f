using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Portal.Models.ResourceExplorer
{
    /// <summary>
    /// The flat search's other half, which no file held: the tags offered beside the results, and the result itself.
    /// </summary>
    public partial class ResourceExplorerPresenter
    {
        /// <summary>
        /// The tags under the search roots (or the organization's, with no root) that contain the searched text
        /// (a container search's filter text when it has one), compared without case in the current culture, each
        /// once and in order. No text offers no tags.
        /// </summary>
        private IReadOnlyCollection<string> SearchForTags(SearchType searchType, string searchText, string filterSearchText,
                                                          IReadOnlyCollection<Guid> searchRootResourceIds)
        {
            var text = searchType == SearchType.Container && filterSearchText.IsNotEmpty() ? filterSearchText : searchText;

            if (text.IsNullOrEmpty())
            {
                return Array.Empty<string>();
            }

            var availableTags = searchRootResourceIds.None()
                ? m_tagsInfoProvider.AvailableTags(m_organization)
                : searchRootResourceIds
                    .Select(id => m_resourceService.GetResourceProperties(id))
                    .NotNull()
                    .SelectMany(m_tagsInfoProvider.AvailableTags);

            return availableTags
                .Where(tag => tag.Contains(text, StringComparison.CurrentCultureIgnoreCase))
                .Distinct(StringComparer.CurrentCultureIgnoreCase)
                .OrderBy(tag => tag, StringComparer.CurrentCultureIgnoreCase)
                .ToArray();
        }

        /// <summary>
        /// The first searchLimit results as view models, whether more were found, and the tags.
        /// </summary>
        private SearchResult BuildSearchResult(IReadOnlyCollection<ResourceProperties> results, IReadOnlyCollection<string> tags, int searchLimit)
        {
            return new SearchResult
            {
                HasMoreResults = results.Count > searchLimit,
                Resources = results.Take(searchLimit).Select(m_viewModelFactory.Create).ToList(),
                Tags = tags,
            };
        }
    }
}
