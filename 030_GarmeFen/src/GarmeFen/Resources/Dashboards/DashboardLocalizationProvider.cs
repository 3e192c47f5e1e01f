/*
 * Collects every localizable string of a dashboard by chaining the output of several other
 * providers into one deferred sequence. The generic resource provider comes first, then the global
 * slicer, then the slicers held in cells, then the dashboard's query parts, and last the content
 * of rich text objects embedded in cells. All four collaborators arrive through the constructor
 * and are only read afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Localization.ResourceLocalization;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Query;

namespace GarmeFen.Resources.Dashboards {
	/// <summary>
	/// Provides localization of <see cref="Dashboard"/> resources.
	/// </summary>
	public class DashboardLocalizationProvider : IResourceLocalizationProvider<Dashboard>	{
		private readonly IResourceLocalizationProvider<Resource> _resourceLocalization;
		private readonly IQueryPartContainerLocalizationProvider _queryLocalization;
		private readonly IRichTextObjectContentLocalizationProvider _richTextLocalization;
		private readonly IResourceLocalizationProvider<Slicer> _slicerLocalizationProvider;

		/// <summary>
		/// Initializes a new instance of the <see cref="DashboardLocalizationProvider"/> class.
		/// </summary>
		/// <param name="resourceLocalization">Resource localization.</param>
		/// <param name="queryLocalization">Query localization.</param>
		/// <param name="richTextLocalization">Rich text object localization.</param>
		/// <param name="slicerLocalizationProvider">Slicer localization.</param>
		public DashboardLocalizationProvider(IResourceLocalizationProvider<Resource> resourceLocalization, IQueryPartContainerLocalizationProvider queryLocalization, IRichTextObjectContentLocalizationProvider richTextLocalization, IResourceLocalizationProvider<Slicer> slicerLocalizationProvider) {
			_resourceLocalization = resourceLocalization;
			_queryLocalization = queryLocalization;
			_richTextLocalization = richTextLocalization;
			_slicerLocalizationProvider = slicerLocalizationProvider;
		}

		/// <summary>
		/// Gets all localizable strings in the resource.
		/// </summary>
		/// <param name="resource">Resource to localize.</param>
		/// <returns>Localizable strings.</returns>
		public IEnumerable<ILocalizableString> LocalizableStrings(Dashboard resource) {
			// The order of the result follows this Concat chain. A cell counts as rich text only
			// when its reference is embedded and its type name is "RichTextObject". A cell with a
			// null reference fails that comparison and is skipped, and the type-name check is what
			// the cast to RichTextObject relies on.
			return _resourceLocalization.LocalizableStrings(resource)
				.Concat(_slicerLocalizationProvider.LocalizableStrings(resource.GlobalSlicer))
				.Concat(SlicerCaptions(resource))
				.Concat(_queryLocalization.LocalizableStrings(resource))
				.Concat(resource.CellInformation.Values.Where(c => c.ResourceReference?.ReferenceType == ResourceReferenceType.Embedded && c.ResourceReference.ResourceTypeName == "RichTextObject")
				.SelectMany(c => _richTextLocalization.LocalizableStringsInContent((RichTextObject)c.Resource)));
		}

		/// <summary>
		/// For each cell, the null-conditional gives null when the cell has no slicers. Those nulls
		/// go through NotNull before each remaining slicer is handed to the slicer provider.
		/// </summary>
		private IEnumerable<ILocalizableString> SlicerCaptions(Dashboard resource) {
			return resource.CellInformation.Values.Select(info => info.Slicers?.ResourceForWrite).NotNull().SelectMany(slicer => _slicerLocalizationProvider.LocalizableStrings(slicer));
		}
	}
}
