/*
 * Assembles the validation rules for a SQL statement step. Six rules are always yielded, covering
 * the expression, its status, prerequisite pipelines and parameter tokens. The parsing and
 * table-reference rules follow only when the statement has non-whitespace text. Of the two
 * injected parsers, the one that allows unparsed pipeline tokens backs only the unparsed-token
 * rule, and the stricter one backs the syntax and table-reference rules.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlParser;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
	internal class SqlRuleSet
	{
		private IModelConnectionProvider _modelConnectionProvider;
		private StatementSqlValidator _statementSqlValidator;
		private AllowUnparsedPipelinesSqlStatementsParser _allowUnparsedPipelinesSqlStatementsParser;
		private NoUnparsedPipelinesSqlStatementsParser _noUnparsedPipelinesSqlStatementsParser;
		private IParameterTokenResolver _parameterTokenResolver;
		public SqlRuleSet(IModelConnectionProvider modelConnectionProvider, StatementSqlValidator statementSqlValidator, AllowUnparsedPipelinesSqlStatementsParser allowUnparsedPipelinesSqlStatementsParser, NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser, IParameterTokenResolver parameterTokenResolver)
		{
			_modelConnectionProvider = modelConnectionProvider;
			_statementSqlValidator = statementSqlValidator;
			_allowUnparsedPipelinesSqlStatementsParser = allowUnparsedPipelinesSqlStatementsParser;
			_noUnparsedPipelinesSqlStatementsParser = noUnparsedPipelinesSqlStatementsParser;
			_parameterTokenResolver = parameterTokenResolver;
		}



		/// <summary>
		/// Rules come out lazily in the order written, so a caller that stops early never builds
		/// the later ones.
		/// </summary>
		public IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, IHydratedSqlStatementSettings settings, IParameterResolver parameterResolver)
		{
			yield return new SqlStatementExpressionValidationRule(validationContext, settings);
			yield return new SqlStatementHasExpressionValidationRule(validationContext, settings);
			yield return new SqlStatementPipelineExistsValidationRule(validationContext, settings);
			yield return new SqlStatementExpressionStatusValidationRule(validationContext, settings);
			yield return new SqlStatementExpressionHasBeenAppliedValidationRule(validationContext, settings);
			// Parameter checking gets a new checker built from the injected token resolver and the
			// caller's parameter resolver, and reports under a SQL-specific code.
			yield return new PipelineExpressionParametersExistValidationRule(validationContext, settings.SqlStatement.Statement, new ExpressionParametersExistChecker(_parameterTokenResolver, parameterResolver), ValidationCode.SqlStatementParametersDoNotExist);

			// For an empty or whitespace statement only the six rules above are produced, and the
			// has-expression rule reports the emptiness.
			if (settings.SqlStatement.Statement.IsNotEmptyOrWhiteSpace())
			{
				// The validity and syntax rules are added only when the stored status is Invalid;
				// an Indeterminate or Valid status skips both.
				if (IsSqlInError(settings.ExpressionStatus))
				{
					yield return new SqlStatementExpressionValidValidationRule(validationContext, settings.SqlStatement, _statementSqlValidator);
					yield return new SqlStatementSyntaxCorrectValidationRule(validationContext, settings.SqlStatement, _noUnparsedPipelinesSqlStatementsParser);
				}
				yield return new SqlStatementDoesNotHaveUnparsedTokensValidationRule(validationContext, settings.SqlStatement, _allowUnparsedPipelinesSqlStatementsParser);
				yield return new SqlStatementDoesNotReferenceWarehouseTableValidationRule(validationContext, settings.SqlStatement, _modelConnectionProvider, _noUnparsedPipelinesSqlStatementsParser);
				yield return new SqlStatementDoesNotReferenceStagingTableValidationRule(validationContext, settings.SqlStatement, _modelConnectionProvider, _noUnparsedPipelinesSqlStatementsParser);
			}
		}

		/// <summary>
		/// Maps the three known statuses to a flag. Any other value, such as an undefined value
		/// cast to the enum, throws ArgumentOutOfRangeException while the rules are being
		/// enumerated, not when GetRules is called.
		/// </summary>
		private static bool IsSqlInError(SqlExpressionStatus status)
		{
			return status switch
			{
				SqlExpressionStatus.Indeterminate => false,
				SqlExpressionStatus.Invalid => true,
				SqlExpressionStatus.Valid => false,
				_ => throw new ArgumentOutOfRangeException(nameof(status))
			};
		}
	}
}
