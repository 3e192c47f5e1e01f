/*
 * Errors when a parameter token carries a format specifier that its parameter's data type does not
 * accept. Validate resolves the parameter by name and checks the specifier against the list
 * allowed for that data type. Only string types and the first picklist kind allow any specifier,
 * namely "l".
 */
namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Pelvazo.Collections;
    using ObmeDor.Core.DomainModel.Parameters;
    using ObmeDor.Core.Relational;
    using ObmeDor.Core.Relational.Query;
    internal class ParameterTokenFormatSpecifierSupportedValidationRule : IValidationRule
    {
        private readonly ParameterToken parameterToken;
        private readonly IParameterResolver parameterResolver;

        public ParameterTokenFormatSpecifierSupportedValidationRule(
            IValidationContext validationContext,
            ParameterToken parameterToken,
            IParameterResolver parameterResolver)
        {
            this.parameterToken = parameterToken;
            this.parameterResolver = parameterResolver;
            this.ValidationContext = validationContext;
        }
        
        public Enum Code => ValidationCode.ParameterFormatSpecifierInvalid;
        
        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;
        
        public IStringFormatArguments MessageArguments => new StringFormatArguments(parameterToken.Name).Add(parameterToken.FormatSpecifier);

        public bool? Validate()
        {
            // A token without a specifier has nothing to check.
            if (this.parameterToken.FormatSpecifier is null)
            {
                return null;
            }
            // The resolver's result is mapped through FormatSpecifierSupported and converted with
            // OrNullable, so the outcome depends on whether the name resolves.
            return this.parameterResolver.Resolve(this.parameterToken.Name).Select(FormatSpecifierSupported).OrNullable();
        }

        private bool FormatSpecifierSupported(IParameter parameter) => DataTypeFormatSpecifier(parameter.DataType).Contains(parameterToken.FormatSpecifier);
        
        /// <summary>
        /// Example: a string parameter with specifier "l" passes, while an integer parameter with
        /// "l" gets the empty list and fails. "L" on a string also fails, since Contains compares
        /// strings case-sensitively.
        /// </summary>
        private static IEnumerable<string> DataTypeFormatSpecifier(DataType dataType)
        {
            var empty = Enumerable.Empty<string>();
            return dataType.Match(
                integerDataType => empty,
                stringDataType => StringFormatSpecifier(),
                dateTimeDataType => empty,
                numericDataType => empty,
                binaryDataType => empty,
                booleanDataType => empty,
                dateDataType => empty,
                picklistDataType => picklistDataType.MatchKind(() => StringFormatSpecifier(), () => empty));
        }

        private static IReadOnlyList<string> StringFormatSpecifier() => new [] { "l" };
    }
}
