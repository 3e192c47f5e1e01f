/*
 * Wraps a given SetList as an IFilter with no slicer sets or slice groups. Precedence and
 * visibility group are read from, and written to, the set list itself. The optional source query
 * is used only when producing captions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;
using Pelvazo.Olap.Query;

namespace GarmeFen.Resources.Query.Filters
{
    public class SetListFilter : IFilter
    {
        public SetListFilter([NotNull] SetList setList, [CanBeNull] MdxQuery sourceQuery = null)
        {
            bll = sourceQuery;
            Sets = setList;
            SlicerSets = new(); // empty
            SliceGroups = Array.Empty<ISliceGroup>();
        }

        private MdxQuery bll;

        /// <summary>
        /// Hierarchies are deduplicated across sets.
        /// </summary>
        public IEnumerable<string> Dimensionality => Sets.Sets.SelectMany(DimensionalityForSet).Distinct();

        private static IEnumerable<string> DimensionalityForSet(ISet set)
        {
            // A sub-cube filter reports the dimensionality of the SetList stored in its "@Set"
            // instance value, not its own.
            return set.IsSubCubeFilter()
                    ? ((SetList)((SetTemplateInstance)set).GetInstanceValue("@Set")).Dimensionality
                    : set.Dimensionality
            ;
        }

        public FilterPrecedenceType FilterPrecedenceType => Sets.GetFilterPrecedenceType();

        /// <summary>
        /// The setter changes the SetList passed to the constructor, so anyone else holding that
        /// list sees the change.
        /// </summary>
        public Guid VisibilityGroup { get => Sets.GetFilterVisibilityGroupId(); set => Sets.SetFilterVisibilityGroupId(value); }

        public IEnumerable<string> ComponentCaptions(string hierarchy, ICubeDefinition cubeDefinition, ICubeConnectionInfo connection)
        {
            bool found;
            // Collects only top-level set components covering the hierarchy; each caption is
            // resolved against the source query, which may be null.
            var rs = Sets.RecurseOnQuery(qp => qp is ISetComponent && qp.Dimensionality.Contains(hierarchy), null, null, null, QueryHelper.DoNotRecurseBelowTopLevel, out found);
            return rs.Select(sc => sc.GetCaption(cubeDefinition, bll));
        }

        public SetList Sets { get; }

        public SetList SlicerSets { get; }

        public IReadOnlyList<ISliceGroup> SliceGroups { get; }

        public bool RequiresTimeContext => Sets.ContainsTemplateRequiringTimeContext();
    }
}
