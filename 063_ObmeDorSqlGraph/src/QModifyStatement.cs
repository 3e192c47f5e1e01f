/*
 * Wraps a statement with its token provider and token replacers, all passed unchanged to the base
 * statement, and lets a modify generator write its SQL.
 */
using System.Collections.Generic;

namespace ObmeDor.SqlGraph
{
    public class QModifyStatement
      : QStatement, IModifySql
    {
        public QModifyStatement
        (
            string                          statement
          , ITokensProvider                 pipelineTokensProvider
          , IEnumerable<ISqlTokenReplacer>  tokenReplacers
        )
            : base (statement, pipelineTokensProvider, tokenReplacers)
        {
        }

        public string GenerateSql (IModifySqlGenerator generator)
        {
            return generator.GenerateSql (this);
        }
    }
}
