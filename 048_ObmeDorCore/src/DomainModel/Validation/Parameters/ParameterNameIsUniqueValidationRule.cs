/*
 * Error rule that checks the context parameter's name against every parameter from the provider,
 * ignoring case.
 */
using System;
using System.Linq;

using ObmeDor.Core.DomainModel.Parameters;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Parameters;

internal class ParameterNameIsUniqueValidationRule : IValidationRule
{
    private readonly IParameterProvider _parameterProvider;

    public ParameterNameIsUniqueValidationRule(IValidationContext validationContext,
        IParameterProvider parameterProvider)
    {
        _parameterProvider = parameterProvider;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.ParameterNameIsNotUnique;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;
    public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Parameter.Name.Value);

    /// <summary>
    /// The count includes the parameter itself, so exactly one match means unique; names "Id" and
    /// "ID" give a count of 2 and fail, and a count of 0 fails too.
    /// </summary>
    public bool? Validate() => _parameterProvider.Parameters
        .Count(p => p.Name.Value.EqualsIgnoreCase(ValidationContext.Parameter.Name.Value)) == 1;
}
