/*
 * Swaps the fixed "@OUT" placeholder in SQL for the SQL that the generator produces for the table
 * id supplied at construction. The resolver passed to GetReplacementExpression is not consulted
 * here.
 */
using JetBrains.Annotations;
using ObmeDor.SqlGraph;
using Pelvazo.Primitives;

namespace ObmeDor.Core.Relational.Query
{
    public class CurrentTableSqlTokenReplacer : SourceSqlTokenReplacer
    {
        ITableId _currentTableId;
        public const string CurrentTableIdentifier = "@OUT";

        public CurrentTableSqlTokenReplacer([NotNull] ITableId currentTableId)
            : base(CurrentTableIdentifier)
        {
            _currentTableId = currentTableId;
        }

        protected override string GetReplacementExpression(IQuerySqlGenerator sqlGenerator, INamedTableIdResolver tableIdResolver)
        {
            return sqlGenerator.GenerateSql(_currentTableId);
        }
    }
}
