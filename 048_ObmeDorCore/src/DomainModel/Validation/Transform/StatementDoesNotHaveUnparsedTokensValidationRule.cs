/*
 * Base for warnings about a SQL statement that references pipelines the parser could not resolve.
 * Validate parses with the parser that allows unparsed pipelines and gathers the select's source
 * table references. It keeps the names of the UnparsedPipelineTableNode entries in
 * UnparsedPipelines for the derived classes' MessageArguments, and it passes only when there are
 * none.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlParser;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.TableNodes;
using ObmeDor.SqlParser.Visitors;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal abstract class StatementDoesNotHaveUnparsedTokensValidationRule : IValidationRule
    {
        private readonly ITokenizedSqlStatement sqlStatement;
        private readonly AllowUnparsedPipelinesSqlStatementsParser allowUnparsedPipelinesSqlStatementsParser;
        /// <summary>
        /// Set only by Validate, and read by derived MessageArguments to build the message.
        /// </summary>
        protected IReadOnlyList<string> UnparsedPipelines = default!;

        protected StatementDoesNotHaveUnparsedTokensValidationRule(IValidationContext validationContext, ITokenizedSqlStatement sqlStatement, AllowUnparsedPipelinesSqlStatementsParser allowUnparsedPipelinesSqlStatementsParser)
        {
            this.sqlStatement = sqlStatement;
            this.allowUnparsedPipelinesSqlStatementsParser = allowUnparsedPipelinesSqlStatementsParser;
            this.ValidationContext = validationContext;
        }

        public abstract System.Enum Code { get; }

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public abstract IStringFormatArguments MessageArguments { get; }

        public bool? Validate()
        {
            StatementNode? statement = this.allowUnparsedPipelinesSqlStatementsParser.ParseStatement(this.sqlStatement.Statement);
            if (statement == null)
            {
                // A statement that does not parse gives no verdict, and UnparsedPipelines keeps
                // its earlier value.
                return null;
            }

            // Names are kept in reference order without removing repeats. For example, sources
            // that use unparsed pipelines A, B and A give ["A","B","A"], and Validate returns
            // false.
            UnparsedPipelines = new SelectSourceTableReferencesProvider()
                .GetReferences(statement)
                .OfType<UnparsedPipelineTableNode>()
                .Select(t => t.PipelineName)
                .ToArray();

            return UnparsedPipelines.None();
        }
    }
}
