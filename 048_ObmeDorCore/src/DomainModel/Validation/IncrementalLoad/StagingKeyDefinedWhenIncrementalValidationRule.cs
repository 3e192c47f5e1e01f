/*
 * Fails when no staging key columns are given, at a severity the caller chooses. The rule set
 * passes Error for overridden timestamp settings and Warning for inherited ones. The check never
 * returns null, so it applies whenever it is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal class StagingKeyDefinedWhenIncrementalValidationRule : IValidationRule
    {
        private readonly IReadOnlyList<ColumnId> _keys;
        private readonly Severity _severity;

        public StagingKeyDefinedWhenIncrementalValidationRule(
            IValidationContext validationContext,
            IReadOnlyList<ColumnId> keys,
            Severity severity)
        {
            _keys = keys;
            _severity = severity;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.StagingKeyNotDefinedWhenIncremental;

        public IValidationContext ValidationContext { get; }
        public Severity Severity => _severity;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            // An empty list fails, and any non-empty list passes, duplicates included.
            return _keys.Any();
        }
    }
}
