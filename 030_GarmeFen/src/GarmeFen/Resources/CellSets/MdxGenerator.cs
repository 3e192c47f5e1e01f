/*
 * Builds the MDX for a cell-set view query by passing the query the resource's connection, the
 * paging rectangle and a list of extra member property names. That list comes from every supplied
 * query-member-properties source, skipping intrinsic properties, and each name is qualified with
 * the hierarchy that owns the property's level.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Olap.Mdx;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;

namespace GarmeFen.Resources.CellSets
{
    public class MdxGenerator : IMdxGenerator
    {
        private CellSetResource _resourceInstance;
        private IEnumerable<IQueryMemberProperties> _queryMemberProperties;

        public MdxGenerator(CellSetResource resourceInstance, IEnumerable<IQueryMemberProperties> queryMemberProperties)
        {
            _resourceInstance = resourceInstance;
            _queryMemberProperties = queryMemberProperties;
        }

        public IMdx<IPelvazoCellSet> GenerateMdx(AnalysisQuery viewQuery, IPagingRectangle page)
        {
            return viewQuery.GetMdx(_resourceInstance.Connection, MemberPropertyNames, page);
        }

        /// <summary>
        /// The sequence is lazy, so level lookups and name building run only when GetMdx enumerates
        /// it, and again on each enumeration.
        /// </summary>
        IEnumerable<string> MemberPropertyNames
        {
            get
            {
                // This runs on every read of the property, before any property names are gathered.
                _resourceInstance.CleanUpMemberProperties();
                return _queryMemberProperties.SelectMany(p => p.MemberProperties)
                    .Where(mp => !mp.IsIntrinsicMemberProperty)
                    .Select(mp => GetFullPropertyName(_resourceInstance.CubeDef.GetLevel(mp.LevelUniqueName).HierarchyUniqueName, mp.PropertyName))
                    .Distinct();
            }
        }

        /// <summary>
        /// Strips only leading and trailing brackets from the property and re-wraps it, so
        /// "[Time].[Calendar]" with "[Month Name]" or "Month Name" both give
        /// "[Time].[Calendar].[Month Name]".
        /// </summary>
        private static string GetFullPropertyName(string hierarchy, string property)
        {
            return hierarchy + ".[" + property.Trim(new[] { '[', ']' }) + "]";
        }
    }
}
