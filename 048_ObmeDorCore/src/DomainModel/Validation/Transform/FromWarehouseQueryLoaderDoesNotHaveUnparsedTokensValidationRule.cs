/*
 * Applies the unparsed-pipeline check to a query loader's statement. The base class parses the
 * statement and collects the unparsed pipeline names. This class supplies only the validation code
 * and a message argument that joins those names with ", ".
 */
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlParser;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class FromWarehouseQueryLoaderDoesNotHaveUnparsedTokensValidationRule : StatementDoesNotHaveUnparsedTokensValidationRule
    {
        public FromWarehouseQueryLoaderDoesNotHaveUnparsedTokensValidationRule(IValidationContext validationContext, ITokenizedSqlStatement sqlStatement, AllowUnparsedPipelinesSqlStatementsParser allowUnparsedPipelinesSqlStatementsParser) : base(validationContext, sqlStatement, allowUnparsedPipelinesSqlStatementsParser)
        {
        }

        public override System.Enum Code => ValidationCode.FromQueryLoaderMissingDependency;

        /// <summary>
        /// Reads UnparsedPipelines, which the base Validate sets, so Validate must run before this
        /// property is read.
        /// </summary>
        public override IStringFormatArguments MessageArguments => new StringFormatArguments(UnparsedPipelines.Join(", "));
    }
}
