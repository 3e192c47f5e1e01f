using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Sets
{
    /// <summary>
    /// Evaluates a stored named set on its cube: its set list on columns, the tuples it gives read back (at most
    /// maxCount of them, in the cube's order). Written from its callers (the dimension tree's named-set children, the
    /// integration service's named-set contents, the rich-text named-set token), on the query path the slicers use.
    /// </summary>
    public static class PelvazoNamedSetEvaluator
    {
        public static IEnumerable<IPelvazoTuple> GetMembers(Pelvazo.Query.QueryParts.PelvazoNamedSet namedSet, int maxCount) =>
            Evaluate(namedSet, [], maxCount);

        /// <summary>
        /// The rich-text token's text: the set's first tuples under the given filters (the resource's slicer sets for
        /// the set's catalog), at most cellLimit of them, each tuple's member captions joined by " - ", tuples by ", ";
        /// "..." follows when the set holds more.
        /// </summary>
        public static string GetTop(Pelvazo.Query.QueryParts.PelvazoNamedSet namedSet, IEnumerable<SetList> filters, int cellLimit)
        {
            var tuples = Evaluate(namedSet, filters, cellLimit == int.MaxValue ? cellLimit : cellLimit + 1);
            var text = string.Join(", ", tuples.Take(cellLimit).Select(t => string.Join(" - ", t.Members.Select(m => m.Caption))));
            return tuples.Count > cellLimit ? text + ", ..." : text;
        }

        private static List<IPelvazoTuple> Evaluate(Pelvazo.Query.QueryParts.PelvazoNamedSet namedSet, IEnumerable<SetList> filters, int maxCount)
        {
            var connection = namedSet.Connection;
            var query = new AnalysisQuery();
            query.Axes.Add(new Axis(namedSet.SetList, AxisEnum.Columns));
            query.Axes.Add(new Axis(AxisEnum.Rows));
            var filterSets = filters.ToList();
            if (filterSets.Count > 0)
                query.ExternalFilterProviders.Add(new SetListFilterProvider(filterSets, connection));

            var mdx = query.GetMdxCommandText($"[{connection.CubeName}]", connection);
            var cellSet = StaticAdomdDataManagerFactory.CreateAdomdDataManager(connection)
                .Execute(mdx, null, "PelvazoNamedSetEvaluator.GetMembers");

            return cellSet == null || cellSet.Axes.Count == 0 ? [] : cellSet.Axes[0].Tuples.Take(maxCount).ToList<IPelvazoTuple>();
        }
    }
}
