/*
 * Reports an error when a SQL statement step's text is empty or only whitespace, and names the
 * step in the message.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
	internal class SqlStatementHasExpressionValidationRule : IValidationRule
	{
		private IHydratedSqlStatementSettings _settings;
		public SqlStatementHasExpressionValidationRule(IValidationContext validationContext, IHydratedSqlStatementSettings settings)
		{
			_settings = settings;
			ValidationContext = validationContext;
		}

		public Enum Code => ValidationCode.SqlStatementEmptyExpression;

		public IValidationContext ValidationContext { get; }

		public Severity Severity => Severity.Error;

		/// <summary>
		/// This requires the context to carry a step: if Step is null, reading the message
		/// arguments throws.
		/// </summary>
		public IStringFormatArguments? MessageArguments => new StringFormatArguments(ValidationContext.Step!.Name);

		public bool? Validate() => _settings.SqlStatement.Statement.IsNotEmptyOrWhiteSpace();
	}
}
