using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Mdx;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query;

namespace GarmeFen.Resources
{
    /// <summary>
    /// Replaces any calculations or captions referenced within the dormant filter that are
    /// wholly defined on the cube and not part of the dormant.
    /// </summary>
    public class FormulaExpandingFilter : IFilter
    {
        private readonly ICubeConnectionInfo _connection;
        private readonly IFilter _filter;
        /// <summary>
        /// Expansion runs once, on first read of Sets, and reuses the result after that.
        /// </summary>
        private readonly Lazy<SetList> _sets;

        public FormulaExpandingFilter(ICubeConnectionInfo connection, IFilter filter)
        {
            _connection = connection;
            _filter = filter;
            _sets = new Lazy<SetList>(ExpandFormulas);
        }

        private SetList ExpandFormulas()
        {
            try
            {
                // Works on a clone so the wrapped filter's own sets stay unchanged.
                var setList = _filter.Sets.Clone();

                var formulaContainers = QueryHelper.GetTopLevelFormulaContainerGuids(new[] { setList }, new string[0], new[] { setList }, explodeAll: true);

                QueryHelper.ReplaceNumericFunctionsInSetLists(_connection, setList, formulaContainers);

                return setList;
            }
            catch (FilterByCalculationException e)
            {
                // Calculation failures are rethrown in their drill-through form.
                throw e.ForDrillThrough();
            }
        }

        /// <summary>
        /// Reading this triggers the lazy expansion of Sets and rebuilds SlicerSets.
        /// </summary>
        public IEnumerable<string> Dimensionality => new[] { Sets, SlicerSets }.Dimensionality();

        public FilterPrecedenceType FilterPrecedenceType => _filter.FilterPrecedenceType;

        public Guid VisibilityGroup
        {
            get => _filter.VisibilityGroup;
            set => _filter.VisibilityGroup = value;
        }

        public IEnumerable<string> ComponentCaptions(string hierarchy, ICubeDefinition cubeDefinition, ICubeConnectionInfo connection)
        {
            return _filter.ComponentCaptions(hierarchy, cubeDefinition, connection);
        }

        public SetList Sets => _sets.Value;

        public SetList SlicerSets
        {
            get
            {
                // To avoid any potential performance regression (complexity) in SlicerSets, in no case should
                // we attempt to expand slicer-sets
                // We ignore all calculations defined within the slicer axis (QueryHelper.GetTopLevelFormulaContainerGuids returns none-empty if there are calculations present)
                var slicerSets = _filter
                    .SlicerSets
                    .Sets
                    .GroupByDimensionality()
                    .Where(g => QueryHelper.GetTopLevelFormulaContainerGuids(new[] { new SetList(g) }, new string[0], new[] { _filter.SlicerSets }, explodeAll: true).None())
                    .Flatten();

                // Any dimensionality group whose slicer sets contain calculations is dropped
                // entirely rather than expanded.
                return new SetList(slicerSets);
            }
        }

        public IReadOnlyList<ISliceGroup> SliceGroups
        {
            // Slice groups are kept only if they share dimensionality with the filtered slicer
            // sets, so groups tied to dropped calculations go too.
            get { return _filter.SliceGroups.Where(g => g.Dimensionality.IntersectsWith(new Pelvazo.Query.Dimensionality(SlicerSets.Dimensionality))).ToList(); }
        }

        public bool RequiresTimeContext => _filter.RequiresTimeContext;
    }
}
