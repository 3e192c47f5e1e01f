/*
 * Checks that the partition column from the bulk incremental partition configuration, after being
 * found by name in the source schema, has a counterpart in the staging schema. A missing
 * counterpart is reported as an error under the partition-column-missing-from-staging code. No
 * guard on the column name is made before the lookup.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
	internal class BulkIncrementalPartitionColumnIsSelectedValidationRule
		: IValidationRule
    {
		private readonly IPipelineTableSchema _sourceSchema;
		private readonly IPipelineTableSchema _stagingSchema;
		private readonly BulkIncrementalPartitionConfiguration _configuration;

		public BulkIncrementalPartitionColumnIsSelectedValidationRule(IValidationContext validationContext, IPipelineTableSchema sourceSchema, IPipelineTableSchema stagingSchema, BulkIncrementalPartitionConfiguration configuration)
        {
			_sourceSchema = sourceSchema;
			_stagingSchema = stagingSchema;
			_configuration = configuration;
			ValidationContext = validationContext;
		}

		public System.Enum Code
        {
			get { return DomainModel.Validation.ValidationCode.BulkIncrementalPartitionColumnMissingFromStaging; }
        }

		public IValidationContext ValidationContext { get; }

		public Severity Severity
        {
			get { return Severity.Error; }
        }

		public IStringFormatArguments MessageArguments
        {
			get { return new StringFormatArguments(_configuration.PartitionColumnName); }
        }

		public bool? Validate()
        {
			DatabaseName sourcePartitionColumnName = new DatabaseName(_configuration.PartitionColumnName);

			// The staging schema is indexed by the source column's Id rather than by name, so the
			// staging column counts as selected only when it carries the same Id. For example, a
			// source partition column with Id 12 passes only if the staging schema has a column at
			// Id 12. OrNullable yields the bool? that Validate returns.
			bool? isSelected =
				_sourceSchema.GetColumnByName(sourcePartitionColumnName)
					.Maybe((sourcePartitionColumn) => _stagingSchema[sourcePartitionColumn.Id] is not null)
					.OrNullable();

			return isSelected;
        }
    }
}
