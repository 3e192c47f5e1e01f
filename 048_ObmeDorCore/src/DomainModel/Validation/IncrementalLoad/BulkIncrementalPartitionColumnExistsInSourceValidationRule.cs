/*
 * Checks that the partition column named in the bulk incremental partition configuration exists in
 * the source table schema, and reports a missing one as an error. Unlike the auto-load rules,
 * there is no empty-name guard, so Validate always returns true or false and never null.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
	/// <summary>
	/// Does the partitioning column exist in the source table to load from?
	/// </summary>
	internal class BulkIncrementalPartitionColumnExistsInSourceValidationRule
		: IValidationRule
    {
		private readonly IPipelineTableSchema _sourceSchema;
		private readonly BulkIncrementalPartitionConfiguration _configuration;

		public BulkIncrementalPartitionColumnExistsInSourceValidationRule(IValidationContext validationContext, IPipelineTableSchema sourceSchema, BulkIncrementalPartitionConfiguration configuration)
        {
			_sourceSchema = sourceSchema;
			_configuration = configuration;
			ValidationContext = validationContext;
        }

		public System.Enum Code
        {
			get { return DomainModel.Validation.ValidationCode.BulkIncrementalPartitionColumnMissingFromSource; }
        }

		public IValidationContext ValidationContext { get; }

		public Severity Severity
        {
			get { return Severity.Error; }
        }

		public IStringFormatArguments MessageArguments
        {
			// The configured name is passed on as is; there is no fallback to an empty string
			// here.
			get { return new StringFormatArguments(_configuration.PartitionColumnName); }
        }

		public bool? Validate()
        {
			DatabaseName columnName = new DatabaseName(_configuration.PartitionColumnName);

			// True when the source schema finds a column under the configured partition column
			// name.
			return _sourceSchema.GetColumnByName(columnName) is not null;
        }
    }
}
