/*
 * An error-level rule that checks whether a key column reference resolves in a pipeline schema. A
 * second, accumulated schema is used only to find a readable name for the key in the message.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
	internal class PipelineKeyColumnExistsValidationRule : IValidationRule
	{
		private IPipelineTableSchema _pipelineSchema;
		private ILocalColumnReference _keyColumn;
		private IPipelineTableSchema _accumulatedPipelineSchema;

		public PipelineKeyColumnExistsValidationRule(IValidationContext validationContext, IPipelineTableSchema pipelineSchema, ILocalColumnReference keyColumn, IPipelineTableSchema accumulatedPipelineSchema)
		{
			_pipelineSchema = pipelineSchema;
			_keyColumn = keyColumn;
			_accumulatedPipelineSchema = accumulatedPipelineSchema;
			ValidationContext = validationContext;
		}

		public System.Enum Code => ValidationCode.PipelineKeyMissing;

		public IValidationContext ValidationContext { get; }

		public Severity Severity => Severity.Error;

		/// <summary>
		/// The message arguments are, in order, the context column's display name, the key column
		/// name or empty text, and the pipeline's default-culture display name.
		/// </summary>
		public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Column.Name.Display.Value).Add(GetKeyColumnName() ?? string.Empty).Add(ValidationContext.Pipeline.Name.Display.DefaultCultureValue);

		public bool? Validate()
		{
			return _pipelineSchema[_keyColumn.ColumnId] != null;
		}

		private string GetKeyColumnName()
		{
			// Prefers the name from the accumulated schema, which can hold the column even when
			// the checked schema doesn't. Otherwise it falls back to the name stored on the
			// reference itself.
			return _accumulatedPipelineSchema[_keyColumn.ColumnId].Safe(c => c.Name.Display.Value) ?? _keyColumn.Name?.Value;
		}
	}
}
