/*
 * Gathers every localizable string of a cell-set resource into one sequence. It chains the common
 * resource strings, the slicer strings, the chart title and legend title, and each X and Y axis
 * title. It then adds strings found inside the rich-text title, the query-part strings, and the
 * values of the cell-annotation, member-rename and hierarchy-rename dictionaries. Each kind of
 * content is delegated to its own injected provider where one exists.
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

namespace GarmeFen.Resources.CellSets
{
    public class CellSetResourceLocalizationProvider : IResourceLocalizationProvider<CellSetResource>
    {
        /// <summary>
        /// Supplies the strings shared by all resources; its output comes first in the combined
        /// sequence.
        /// </summary>
        private readonly IResourceLocalizationProvider<Resource> resourceLocalization;
        private readonly IRichTextObjectContentLocalizationProvider richTextLocalization;
        private readonly IQueryPartContainerLocalizationProvider queryLocalization;
        private readonly IResourceLocalizationProvider<Slicer> slicerLocalizationProvider;

        public CellSetResourceLocalizationProvider(IResourceLocalizationProvider<Resource> resourceLocalization, IRichTextObjectContentLocalizationProvider richTextLocalization, IQueryPartContainerLocalizationProvider queryLocalization, IResourceLocalizationProvider<Slicer> slicerLocalizationProvider)
        {
            this.resourceLocalization = resourceLocalization;
            this.richTextLocalization = richTextLocalization;
            this.queryLocalization = queryLocalization;
            this.slicerLocalizationProvider = slicerLocalizationProvider;
        }

        public IEnumerable<ILocalizableString> LocalizableStrings(CellSetResource resource)
        {
            // The property reads in the arguments happen when this method runs, but the axis-title
            // projections and the dictionary values are read only when the caller enumerates the
            // result. The order of the chain fixes the order in which strings are yielded.
            return resourceLocalization.LocalizableStrings(resource)
                                       .Concat(slicerLocalizationProvider.LocalizableStrings(resource.Slicers))
                                       .Append(resource.ChartAppearance.Title,
                                               resource.ChartAppearance.LegendTitle)
                                       .Concat(resource.ChartAppearance.XAxes.AxisCollection.Select(a => a.Title))
                                       .Concat(resource.ChartAppearance.YAxes.AxisCollection.Select(a => a.Title))
                                       .Concat(richTextLocalization.LocalizableStringsInContent(resource.Title))
                                       .Concat(queryLocalization.LocalizableStrings(resource))
                                       .Concat(resource.CellAnnotations.Values)
                                       .Concat(resource.MemberRenames.Values)
                                       .Concat(resource.HierarchyRenames.Values);
        }
    }
}
