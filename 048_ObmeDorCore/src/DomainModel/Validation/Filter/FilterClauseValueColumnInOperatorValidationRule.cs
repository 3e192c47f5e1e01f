/*
 * Warns, instead of raising an error, whenever a filter clause's operator is In; the message
 * arguments hold the localized names of In and then Equal.
 */
using System;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Filter;


namespace ObmeDor.Core.DomainModel.Validation.Filter {
    internal class FilterClauseValueColumnInOperatorValidationRule : IValidationRule {
        public FilterClauseValueColumnInOperatorValidationRule(IValidationContext validationContext) => ValidationContext = validationContext;

        public Enum Code => ValidationCode.FilterClauseValueColumnInOperator;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Warning;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(OperatorType.In.GetLocalized()).Add(OperatorType.Equal.GetLocalized());
        private OperatorType Operator => ValidationContext.FilterClause.Operator;


        /// <summary>
        /// Returns false exactly for In and true for every other operator, and never returns null.
        /// </summary>
        public bool? Validate() => Operator != OperatorType.In;
    }
}
