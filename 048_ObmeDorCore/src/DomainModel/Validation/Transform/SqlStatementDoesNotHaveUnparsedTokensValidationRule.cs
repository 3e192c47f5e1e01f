/*
 * Applies the unparsed-pipeline check to a SQL statement. The base class parses and collects
 * unparsed pipeline names, and this class adds its own validation code and a ", "-joined list of
 * those names as the message argument.
 */
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlParser;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class SqlStatementDoesNotHaveUnparsedTokensValidationRule : StatementDoesNotHaveUnparsedTokensValidationRule
    {
        public SqlStatementDoesNotHaveUnparsedTokensValidationRule(IValidationContext validationContext, ITokenizedSqlStatement sqlStatement, AllowUnparsedPipelinesSqlStatementsParser allowUnparsedPipelinesSqlStatementsParser) : base(validationContext, sqlStatement, allowUnparsedPipelinesSqlStatementsParser)
        {
        }

        public override System.Enum Code => ValidationCode.SqlStatementMissingPrerequisitePipeline;

        /// <summary>
        /// UnparsedPipelines is assigned by the base Validate, so this property depends on Validate
        /// having run first.
        /// </summary>
        public override IStringFormatArguments MessageArguments => new StringFormatArguments(UnparsedPipelines.Join(", "));
    }
}
