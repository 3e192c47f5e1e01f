/*
 * Converts a process script into modify statements, one per batch of its SQL text split on GO
 * separators. All batches share one tokens provider built from the script's valid tokens, while
 * each gets its own parameter replacer over the supplied parameters.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    [SingleInstance(As = new[] { typeof(IProcessScriptSqlConverter) })]
    internal class ProcessScriptSqlConverter : IProcessScriptSqlConverter
    {
        private SqlStatementSplitter sqlStatementSplitter;
        private IParameterListValueProvider parameterListValueProvider;

        public ProcessScriptSqlConverter(SqlStatementSplitter sqlStatementSplitter, IParameterListValueProvider parameterListValueProvider)
        {
            this.sqlStatementSplitter = sqlStatementSplitter;
            this.parameterListValueProvider = parameterListValueProvider;
        }

        public IEnumerable<IModifySql> CreateSqlFromScript(IProcessScript script, ITableIdGenerator tableIdGenerator, IParameterProvider parameterProvider)
        {
            // Tokens are resolved and copied once, before splitting, and reused by every batch.
            var tokensProvider = new TokensProvider(script.Statement.Tokens.ResolveValid().ToList(), tableIdGenerator);

            // Select is deferred, so CreateSql runs only as the result is enumerated, and again on
            // each new enumeration.
            return sqlStatementSplitter.SplitByGoStatements(script.Statement.Statement).Select(sqlPart => 
                CreateSql(sqlPart, tokensProvider, parameterProvider));
        }

        private IModifySql CreateSql(string sqlStatement, ITokensProvider tokensProvider, IParameterProvider parameterProvider)
        {
            // Resolves parameters from parameterProvider.Parameters, combining the resolver, the
            // token replacer and the list value provider into one replacer.
            var parameterReplacer = new ParametersSqlTokenReplacer(
                new ParameterResolver(parameterProvider.Parameters),
                new ParameterTokenReplacer(),
                parameterListValueProvider);

            return new QModifyStatement(sqlStatement, tokensProvider, parameterReplacer.ToEnumerable());
        }
    }
}
