/*
 * Swaps a CTE join placeholder in SQL for generated alias SQL. The base receives the token text,
 * for example "@CTE_2" when CteIndex is 2. The replacement is the join table's alias, resolved
 * through the table id resolver and then rendered by the SQL generator.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Query
{
    public class CteJoinAliasSqlTokenReplacer : SourceSqlTokenReplacer
    {
        CteJoinIdentifier _cteJoin;

        public CteJoinAliasSqlTokenReplacer(CteJoinIdentifier cteJoin)
            : base(CteToken(cteJoin))
        {
            _cteJoin = cteJoin;
        }

        static string CteToken(CteJoinIdentifier cteJoin)
        {
            return $"@CTE_{cteJoin.CteIndex}";
        }

        protected override string GetReplacementExpression(IQuerySqlGenerator sqlGenerator, INamedTableIdResolver tableIdResolver)
        {
            return sqlGenerator.GenerateSql(_cteJoin.JoinTable.ResolveAlias(tableIdResolver));
        }
    }
}
