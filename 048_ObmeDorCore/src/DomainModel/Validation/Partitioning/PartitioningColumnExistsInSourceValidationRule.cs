/*
 * Fails with an error when the configured partition column cannot be found in the source table
 * schema. The configured name is wrapped as a DatabaseName and looked up by name. The result is
 * true when the column exists and false otherwise, so this rule never yields null despite its
 * bool? signature.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Partitioning
{
    class PartitioningColumnExistsInSourceValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _sourceSchema;
        private readonly PartitionConfiguration _partitionConfiguration;

        public PartitioningColumnExistsInSourceValidationRule(
            IValidationContext validationContext,
            IPipelineTableSchema sourceSchema,
            PartitionConfiguration partitionConfiguration)
        {
            _sourceSchema = sourceSchema;
            _partitionConfiguration = partitionConfiguration;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.PartitioningColumnMissingFromSource;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// A new argument set is built on each read from the configured column name, so the message
        /// names the column that was checked.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_partitionConfiguration.PartitionColumnName);

        public bool? Validate()
        {
            var columnName = new DatabaseName(_partitionConfiguration.PartitionColumnName);
            return _sourceSchema.GetColumnByName(columnName) != null;
        }
    }
}
