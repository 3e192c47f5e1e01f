using System.Collections.Generic;
using System.Linq;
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
    /// integration service's named-set contents), on the query path the slicers use.
    /// </summary>
    public static class PelvazoNamedSetEvaluator
    {
        public static IEnumerable<IPelvazoTuple> GetMembers(Pelvazo.Query.QueryParts.PelvazoNamedSet namedSet, int maxCount)
        {
            var connection = namedSet.Connection;
            var query = new AnalysisQuery();
            query.Axes.Add(new Axis(namedSet.SetList, AxisEnum.Columns));
            query.Axes.Add(new Axis(AxisEnum.Rows));

            var mdx = query.GetMdxCommandText($"[{connection.CubeName}]", connection);
            var cellSet = StaticAdomdDataManagerFactory.CreateAdomdDataManager(connection)
                .Execute(mdx, null, "PelvazoNamedSetEvaluator.GetMembers");

            return cellSet == null || cellSet.Axes.Count == 0 ? [] : cellSet.Axes[0].Tuples.Take(maxCount).ToList();
        }
    }
}
