/*
 * Validates an unmapped common output column setting as a warning-level rule. Validate returns the
 * setting's Optional flag unchanged, and the message arguments carry the column's display name.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class CommonOutputColumnMappedValidationRule : IValidationRule
{
	private readonly UnmappedCommonOutputColumnSetting unmappedCommonOutputColumnSetting;
	
	public CommonOutputColumnMappedValidationRule(
		ValidationContext validationContext, UnmappedCommonOutputColumnSetting settings)
	{
		unmappedCommonOutputColumnSetting = settings;
		this.ValidationContext = validationContext;
	}

	public Enum Code
		=> ValidationCode.CdmColumnUnmapped;

	public IValidationContext ValidationContext { get; }

	public Severity Severity 
		=> ObmeDor.Core.DomainModel.Validation.Severity.Warning;

	public IStringFormatArguments MessageArguments 
		=> new StringFormatArguments(unmappedCommonOutputColumnSetting.Name.Display);

	/// <summary>
	/// This never returns null: the result is exactly the setting's Optional value.
	/// </summary>
	public bool? Validate() 
		=> this.unmappedCommonOutputColumnSetting.Optional;
}
