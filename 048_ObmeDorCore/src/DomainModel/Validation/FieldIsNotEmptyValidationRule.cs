/*
 * Validation rule that passes when a field value holds something other than whitespace. Its
 * severity is always Error, it has no message arguments, and the caller chooses its code.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation
{
    public class FieldIsNotEmptyValidationRule : IPluginValidationRule
    {
        private readonly string fieldValue;

        public FieldIsNotEmptyValidationRule(string fieldValue, Enum code)
        {
            this.fieldValue = fieldValue;
            Code = code;
        }

        public Enum Code { get; }

        public Severity Severity => Severity.Error;

        public IEnumerable<string> MessageArguments => Array.Empty<string>();

        public virtual bool? DoValidate()
        {
            // Trimming first makes a value of only spaces fail, while "  a " passes; this
            // implementation never returns null.
            return !(fieldValue?.Trim()).IsNullOrEmpty();
        }
    }
}
