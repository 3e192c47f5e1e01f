using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CubeModel;
using Pelvazo.Query;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// Binds a cellset's result members to the query: each member whose unique name carries one
    /// of the query's part ids becomes a QueryMember of that part (QueryMember
    /// .ConvertResultMemberIfPossible); cube members stay as they are. Written from its callers
    /// (AnalysisQuery.QueryMemberPopulator, 028's cellset controllers).
    /// </summary>
    public class QueryMemberPopulator : IQueryMemberPopulator
    {
        private readonly ICubeConnectionInfo _connection;
        private readonly MdxQuery _query;

        public QueryMemberPopulator(ICubeConnectionInfo connection, MdxQuery query)
        {
            _connection = connection;
            _query = query;
        }

        public void PopulateResults(IPelvazoCellSet pelvazoCellSet)
        {
            ICubeDefinition cubeDef = null;
            foreach (var tuple in pelvazoCellSet.Axes.SelectMany(a => a.Tuples))
            {
                var members = tuple.SerializableMembers;
                for (var i = 0; i < members.Count; i++)
                {
                    if (!(members[i] is PelvazoMember member) || member is QueryMember || !member.UniqueName.IsPelvazoMemberUniqueName())
                        continue;
                    cubeDef = cubeDef ?? CubeDefinitionFactory.GetCubeDef(_connection);
                    members[i] = QueryMember.ConvertResultMemberIfPossible(member, _query, cubeDef);
                }
            }
        }
    }
}
