/*
 * An error-level validation rule that fails when the history revision timestamp column, named by
 * its output column settings, is missing from the given pipeline table schema.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
	public class HistoryRevisionTimestampExistsForRelationshipsValidationRule : IValidationRule
	{
		private readonly IPipelineTableSchema _schema;
		private readonly ICreatingOutputHistoryColumnSettings _timestampColumnSettings;

		public HistoryRevisionTimestampExistsForRelationshipsValidationRule(ValidationContext validationContext, IPipelineTableSchema schema, ICreatingOutputHistoryColumnSettings timestampColumnSettings)
		{
			_schema = schema;
			_timestampColumnSettings = timestampColumnSettings;
			// The `with` expression makes a copy that carries the timestamp's output column id, so
			// the error points at that column and the caller's context stays unchanged.
			ValidationContext = validationContext with { ColumnSettingsOutputColumnId = _timestampColumnSettings.OutputColumnId };
		}

		public System.Enum Code => ValidationCode.HistoryRevisionTimestampMissing;

		public IValidationContext ValidationContext { get; }

		public Severity Severity => Severity.Error;

		public IStringFormatArguments MessageArguments => new StringFormatArguments(_timestampColumnSettings.Name.Display);

		public bool? Validate()
		{
			// A null lookup for the output column id means the column is missing.
			return _schema[_timestampColumnSettings.OutputColumnId] != null;
		}
	}
}
