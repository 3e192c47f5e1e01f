/*
 * Ensures that at most one column in the supplied list uses an enabled parent-child hierarchy
 * display. Validate compares the context column with every other column and remembers the first
 * clash in _conflictingAnalytics. MessageArguments reads that field, so the message only makes
 * sense after a Validate call that returned false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Analytics;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class AttributeDisplayParentChildMustBeSingularValidationRule : IValidationRule
    {
        private readonly IReadOnlyList<IColumnWithAnalytics> _columnsWithAnalytics;
        private IColumnWithAnalytics? _conflictingAnalytics;

        public AttributeDisplayParentChildMustBeSingularValidationRule(IValidationContext validationContext,
                                                                       IReadOnlyList<IColumnWithAnalytics> columnsWithAnalytics)
        {
            _columnsWithAnalytics = columnsWithAnalytics;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributeDisplayParentChildMustBeSingular;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.ColumnWithAnalytics.Name.Display)
                                                      .Add(_conflictingAnalytics!.Name.Display);

        public bool? Validate()
        {
            if (!ValidationContext.Pipeline.Analytics.DimensionEnabled) return null;
            // A column that is not itself parent-child cannot clash, so it passes with true
            // instead of being skipped.
            if (!IsParentChildHierarchyEnabled(ValidationContext.ColumnWithAnalytics)) return true;

            // Except removes the context column itself. For example, if the context column A and
            // another column B are both parent-child, B becomes the conflict and the result is
            // false.
            _conflictingAnalytics = _columnsWithAnalytics.Except(new[] { ValidationContext.ColumnWithAnalytics })
                                                         .FirstOrDefault(IsParentChildHierarchyEnabled);

            return _conflictingAnalytics == null;
        }

        /// <summary>
        /// Only attributes that are enabled count; a disabled attribute with a parent-child display
        /// type is ignored.
        /// </summary>
        private static bool IsParentChildHierarchyEnabled(IColumnWithAnalytics columnWithAnalytics)
        {
            return columnWithAnalytics.AttributeAnalytics.Enabled &&
                   columnWithAnalytics.AttributeAnalytics.AttributeDisplayType == AttributeDisplayType.ParentChildHierarchy;
        }
    }
}
