/*
 * Base error rule that passes when a subclass's display name has non-whitespace content;
 * subclasses supply the code and the name.
 */
using System;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation
{
    public abstract class NameNotEmptyValidationRule : IValidationRule
    {
        protected NameNotEmptyValidationRule(IValidationContext validationContext)
        {
            this.ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }

        public abstract Enum Code { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        protected abstract string DisplayName { get; }

        public bool? Validate()
        {
            // Trimming first makes a whitespace-only name such as "   " fail; a null DisplayName
            // throws instead of failing.
            return DisplayName.Trim().IsNotEmpty();
        }
    }
}
