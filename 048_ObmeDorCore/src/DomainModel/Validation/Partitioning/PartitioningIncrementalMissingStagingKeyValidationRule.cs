/*
 * Validation rule that reports an error when a partition configuration requests incremental
 * loading but no staging key columns were supplied. It has a fixed code and no message arguments.
 */
namespace ObmeDor.Core.DomainModel.Validation.Partitioning
{
    using System.Collections.Generic;
    using Pipelines.Loaders;
    using Relational;
    using Pelvazo.Collections;

    public class PartitioningIncrementalMissingStagingKeyValidationRule : IValidationRule
    {
        private readonly IReadOnlyList<ColumnId> keys;
        private readonly PartitionConfiguration configuration;

        public PartitioningIncrementalMissingStagingKeyValidationRule(
            IValidationContext validationContext,
            IReadOnlyList<ColumnId> keys,
            PartitionConfiguration configuration)
        {
            this.keys = keys;
            this.configuration = configuration;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.PartitioningIncrementalMissingStagingKey;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        /// <summary>
        /// A new, empty argument set is created on every read.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        /// <summary>
        /// Returns true whenever incremental loading is off, whatever the keys; otherwise the
        /// result is keys.Any(). For example, IncrementalLoad true with zero keys gives false,
        /// which fails as an error. Never returns null.
        /// </summary>
        public bool? Validate() => !configuration.IncrementalLoad || keys.Any();
    }
}
