/*
 * Builds the validation rules for one filter clause of a loader that queries a data source. The
 * clause is first attached to a copy of the validation context. Rules for the clause column, its
 * string operator, its value expression and whether the value is a column are then yielded in that
 * order. The value-expression rules come from a nested factory, built per call, that supplies
 * schema-specific rules for literal, column and parameter expressions. It uses the loader's source
 * table schema, the parameter resolver and the three services injected into this rule set. Because
 * GetRules is an iterator, none of this work runs until the returned sequence is enumerated.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
	/// <summary>
	/// Registered as a single shared instance, so the injected services are shared by every call to
	/// GetRules.
	/// </summary>
	[SingleInstance]
	public class FromDataSourceQueryLoaderFilterClauseRuleSet
	{
		private readonly DomainModel.Pipelines.Loaders.Filter.ISourceDataTypeCompatibilityChecker _sourceDataTypeCompatibilityChecker;
		private readonly IOperatorAwareCanConvertSourceValueJudge _canConvertSourceValueJudge;
		private readonly IFriendlySourceDataTypeNameProvider _sourceDataTypeNameProvider;
		public FromDataSourceQueryLoaderFilterClauseRuleSet(DomainModel.Pipelines.Loaders.Filter.ISourceDataTypeCompatibilityChecker sourceDataTypeCompatibilityChecker, IOperatorAwareCanConvertSourceValueJudge canConvertSourceValueJudge, IFriendlySourceDataTypeNameProvider sourceDataTypeNameProvider)
		{
			_sourceDataTypeCompatibilityChecker = sourceDataTypeCompatibilityChecker;
			_canConvertSourceValueJudge = canConvertSourceValueJudge;
			_sourceDataTypeNameProvider = sourceDataTypeNameProvider;
		}

		/// <summary>
		/// The caller's context is not modified. Each rule is created only when enumeration reaches
		/// it, and the data source is resolved only at the last step.
		/// </summary>
		public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, LoaderClause clause, IFromDataSourceQueryLoader fromDataSourceQueryLoader, IParameterResolver parameterResolver)
		{
			// The with-expression produces a copy carrying this clause. Every rule below, and the
			// nested factory through ValueExpressionRules, receives this copy.
			// GetLiteralSchemaRules reads the clause back from it via
			// ValidationContext.LoaderFilterClause.
			validationContext = validationContext with
			{
				LoaderFilterClause = clause
			};
			yield return new LoaderClauseHasColumnValidationRule(validationContext);
			yield return new FromDataSourceQueryLoaderClauseColumnExistsValidationRule(validationContext, fromDataSourceQueryLoader.SourceTableSchema);
			yield return new FromDataSourceQueryLoaderClauseStringOperatorValidationRule(validationContext, fromDataSourceQueryLoader.SourceTableSchema);
			// A clause without a value expression gets no value rules, but the value-is-not-column
			// rule after this block still runs.
			if (clause.ValueExpression != null)
			{
				foreach (IValidationRule item in ValueExpressionRules(validationContext, clause.ValueExpression, fromDataSourceQueryLoader, parameterResolver))
				{
					yield return item;
				}
			}
			// The loader's data source is resolved here to pass its capabilities to the rule.
			yield return new LoaderClauseValueIsNotColumnValidationRule(validationContext, clause, fromDataSourceQueryLoader.DataSource.Resolve().Capabilities);
		}

		private IEnumerable<IValidationRule> ValueExpressionRules(IValidationContext validationContext, ILoaderClauseExpression valueExpression, IFromDataSourceQueryLoader fromDataSourceQueryLoader, IParameterResolver parameterResolver)
		{
			// A new factory is created per clause, carrying the clause-bearing context. The result
			// is whatever its base GetRules yields for the expression, with the overrides below
			// supplying the schema-specific rules.
			return new FromDataSourceQueryLoaderFilterClauseValidationRuleFactory(validationContext, fromDataSourceQueryLoader.SourceTableSchema, parameterResolver, _sourceDataTypeCompatibilityChecker, _canConvertSourceValueJudge, _sourceDataTypeNameProvider).GetRules(valueExpression);
		}
		private class FromDataSourceQueryLoaderFilterClauseValidationRuleFactory : LoaderFilterClauseValidationRuleFactory
		{
			private readonly global::ObmeDor.Core.Source.ISourceSchema _schema;
			private readonly DomainModel.Pipelines.Loaders.Filter.ISourceDataTypeCompatibilityChecker _sourceDataTypeCompatibilityChecker;
			private IOperatorAwareCanConvertSourceValueJudge _canConvertSourceValueJudge;
			private readonly IFriendlySourceDataTypeNameProvider _sourceDataTypeNameProvider;
			private readonly IParameterResolver _parameterResolver;
			public FromDataSourceQueryLoaderFilterClauseValidationRuleFactory(IValidationContext validationContext, global::ObmeDor.Core.Source.ISourceSchema schema, IParameterResolver parameterResolver, DomainModel.Pipelines.Loaders.Filter.ISourceDataTypeCompatibilityChecker sourceDataTypeCompatibilityChecker, IOperatorAwareCanConvertSourceValueJudge canConvertSourceValueJudge, IFriendlySourceDataTypeNameProvider sourceDataTypeNameProvider)
				: base(validationContext, parameterResolver)
			{
				_schema = schema;
				_sourceDataTypeCompatibilityChecker = sourceDataTypeCompatibilityChecker;
				_canConvertSourceValueJudge = canConvertSourceValueJudge;
				_sourceDataTypeNameProvider = sourceDataTypeNameProvider;
				_parameterResolver = parameterResolver;
			}

			/// <summary>
			/// A literal value is checked for compatibility with the data type of the clause's
			/// column, using the convert judge and friendly type names for the message.
			/// </summary>
			protected override IEnumerable<IValidationRule> GetLiteralSchemaRules(LiteralLoaderClauseExpression expression)
			{
				yield return new LoaderClauseLiteralValueIsCompatibleWithColumnDataTypeValidationRule(ValidationContext, ValidationContext.LoaderFilterClause, expression, _schema, _canConvertSourceValueJudge, _sourceDataTypeNameProvider);
			}

			/// <summary>
			/// A value that names another column gets three checks in order: the column exists in
			/// the source schema, its data type is compatible, and its data type is the same.
			/// </summary>
			protected override IEnumerable<IValidationRule> GetColumnSchemaRules(ColumnLoaderClauseExpression expression)
			{
				yield return new FromDataSourceQueryLoaderClauseValueColumnExistsValidationRule(ValidationContext, expression, _schema);
				yield return new FromDataSourceQueryLoaderClauseValueColumnDataTypeValidationRule(ValidationContext, expression, _schema, _sourceDataTypeCompatibilityChecker);
				yield return new FromDataSourceQueryLoaderClauseValueColumnDataTypeSameValidationRule(ValidationContext, expression, _schema, _sourceDataTypeCompatibilityChecker);
			}

			/// <summary>
			/// A parameter value is checked through the parameter resolver and the convert judge
			/// against the source schema.
			/// </summary>
			protected override IEnumerable<IValidationRule> GetParameterSchemaRules(ParameterLoaderClauseExpression expression)
			{
				yield return new LoaderClauseValueParameterDataTypeValidationRule(ValidationContext, expression, _schema, _parameterResolver, _canConvertSourceValueJudge, _sourceDataTypeNameProvider);
			}
		}
	}
}
