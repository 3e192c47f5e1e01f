using System;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

#nullable enable

namespace ObmeDor.Core.DomainModel.Validation.Transform;

/// <summary>
/// Represents a validation rule that checks whether the referenced common data model (CDM) output template exists.
/// </summary>
internal class CommonOutputTemplateExistsValidationRule : IValidationRule
{
    /// <summary>
    /// The reference is held rather than copied into fields, so Validate and MessageArguments read
    /// its current validity and default-culture name on every call, not the values at construction.
    /// </summary>
    private readonly ICommonOutputStepTemplateReference _reference;

    /// <summary>
    /// Initializes a new instance of the <see cref="CommonOutputTemplateExistsValidationRule"/> class.
    /// </summary>
    /// <param name="validationContext">The <see cref="IValidationContext"/> to use when validating</param>
    /// <param name="templateReference">The template reference to validate.</param>
    public CommonOutputTemplateExistsValidationRule(IValidationContext validationContext, ICommonOutputStepTemplateReference templateReference)
    {
        // Validate returns IsValid unchanged, including a null result, so this rule adds no
        // decision of its own.
        this._reference = templateReference;
        this.ValidationContext = validationContext;
    }

    /// <inheritdoc />
    public Enum Code => ValidationCode.CdmTemplateDoesNotExist;

    /// <inheritdoc />
    public IValidationContext ValidationContext { get; }

    /// <inheritdoc />
    public Severity Severity => Severity.Error;

    /// <inheritdoc />
    public IStringFormatArguments MessageArguments
        => new StringFormatArguments(this._reference.Name.DefaultCultureValue);

    /// <inheritdoc />
    public bool? Validate() => this._reference.IsValid;
}
