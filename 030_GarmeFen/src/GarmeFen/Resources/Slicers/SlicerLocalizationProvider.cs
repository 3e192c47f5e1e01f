/*
 * Gathers every localizable string of a slicer. It takes the general resource strings, then the
 * names of titled slice groups found in the slicer's available set queries, then the strings of
 * its query parts, in that order.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Localization.ResourceLocalization;
using GarmeFen.Core.Resources;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Slicers
{
    /// <summary>
    /// Registered as one shared instance for the slicer localization interface.
    /// </summary>
    [SingleInstance(As = [typeof (IResourceLocalizationProvider<Slicer>)])]
    public class SlicerLocalizationProvider : IResourceLocalizationProvider<Slicer>
    {
        private readonly IResourceLocalizationProvider<Resource> resourceLocalization;
        private readonly IQueryPartContainerLocalizationProvider queryLocalization;

        public SlicerLocalizationProvider(IResourceLocalizationProvider<Resource> resourceLocalization, IQueryPartContainerLocalizationProvider queryLocalization)
        {
            this.resourceLocalization = resourceLocalization;
            this.queryLocalization = queryLocalization;
        }

        public IEnumerable<ILocalizableString> LocalizableStrings(Slicer resource)
        {
            return
                this.resourceLocalization.LocalizableStrings(resource)
                                         .Concat(SliceGroupCaptions(resource))
                                         .Concat(this.queryLocalization.LocalizableStrings(resource));
        }

        /// <summary>
        /// Walks every layer set of every available set query, follows referenced query parts to
        /// what they point at, and keeps only typed template instances.
        /// </summary>
        static IEnumerable<ILocalizableString> SliceGroupCaptions(Slicer resource)
        {
            return resource
                .AvailableSetQueries
                .Values
                .SelectMany(query => query.Layers.Sets)
                 .Select(set => set.UnwrapPastReferencedQueryPart())
                 .OfType<TypedTemplateInstance>()
                .SelectMany(SliceGroupCaption);
        }

        /// <summary>
        /// Yields the instance name only when it is titled and is not just a copy of the template
        /// name; otherwise it yields nothing, so such groups add no string.
        /// </summary>
        static IEnumerable<ILocalizableString> SliceGroupCaption(TypedTemplateInstance instance)
        {
            if (!instance.IsUntitled() && !instance.NameIsCopyOfTemplateName())
            {
                yield return instance.Name;
            }
        }
    }
}
