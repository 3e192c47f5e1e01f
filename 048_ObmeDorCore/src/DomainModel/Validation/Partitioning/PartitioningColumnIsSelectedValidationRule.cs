/*
 * Fails with an error when the partition column exists in the source but has no matching column in
 * the staging schema. The column is first found in the source by its configured name. The staging
 * schema is then indexed by that source column's Id rather than by name, so it tests that the same
 * column was carried into staging. The bool? result leaves room for an outcome that is neither
 * pass nor fail, produced through Maybe and OrNullable around the staging lookup.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Partitioning
{
    class PartitioningColumnIsSelectedValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _sourceSchema;
        private readonly IPipelineTableSchema _stagingSchema;
        private readonly PartitionConfiguration _partitionConfiguration;

        public PartitioningColumnIsSelectedValidationRule(
            IValidationContext validationContext,
            IPipelineTableSchema sourceSchema,
            IPipelineTableSchema stagingSchema,
            PartitionConfiguration partitionConfiguration)
        {
            _sourceSchema = sourceSchema;
            _stagingSchema = stagingSchema;
            _partitionConfiguration = partitionConfiguration;
            ValidationContext = validationContext;
        }
        
        public Enum Code => ValidationCode.PartitioningColumnMissingFromStaging;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_partitionConfiguration.PartitionColumnName);

        public bool? Validate()
        {
            var columnName = new DatabaseName(_partitionConfiguration.PartitionColumnName);
            var sourceColumn = _sourceSchema.GetColumnByName(columnName);
            // The staging lookup runs against the source column found above, so a renamed column
            // in staging still matches by Id.
            return sourceColumn.Maybe(
                sourcePartitionColumn => _stagingSchema[sourcePartitionColumn.Id] != null).OrNullable();
        }
    }
}
