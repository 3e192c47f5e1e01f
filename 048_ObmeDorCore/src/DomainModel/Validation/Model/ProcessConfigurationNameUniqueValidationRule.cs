/*
 * Validation rule that fails when another process configuration in the model has the same name as
 * the one in the validation context, compared with EqualsIgnoreCase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Model;

internal class ProcessConfigurationNameUniqueValidationRule : IValidationRule
{
    public ProcessConfigurationNameUniqueValidationRule(IValidationContext validationContext)
    {
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.DuplicateProcessConfigurationNames;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(ValidationContext.ProcessConfiguration.Name);

    /// <summary>
    /// The context must have ProcessConfiguration set, since both this check and the message read
    /// it.
    /// </summary>
    public bool? Validate()
    {
        return OtherProcessConfigurations()
            .Select(p => p.Name)
            .None(name => name.EqualsIgnoreCase(ValidationContext.ProcessConfiguration.Name));
    }

    /// <summary>
    /// Excludes by Id rather than by reference, so the configuration never clashes with itself.
    /// With no other configurations, the rule passes.
    /// </summary>
    private IEnumerable<ProcessConfiguration> OtherProcessConfigurations()
    {
        return ValidationContext.Model.ProcessConfigurations.Where(p =>
            p.Id != ValidationContext.ProcessConfiguration.Id
        );
    }
}
