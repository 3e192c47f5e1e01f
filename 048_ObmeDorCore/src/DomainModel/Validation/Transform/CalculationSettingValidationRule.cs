/*
 * Turns the status of one hydrated calculation setting into a validation verdict: valid gives
 * true, untested gives null (no verdict) and invalid gives false. When the status carries an
 * error, the error's variant sets the severity and its message fills the second message argument.
 * Template calculations report under their own code.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
	internal class CalculationSettingValidationRule : IValidationRule
	{
		private IHydratedCalculationSettings _calculationSettings;
		public CalculationSettingValidationRule(IValidationContext validationContext, IHydratedCalculationSettings calculationSettings)
		{
			_calculationSettings = calculationSettings;
			ValidationContext = validationContext;
		}

		public Enum Code => IsTemplateCalculation ? ValidationCode.CalculationSettingsTemplateInvalid : ValidationCode.CalculationSettingsInvalid;

		public IValidationContext ValidationContext { get; }

		/// <summary>
		/// Only the dependency variant of the error becomes a warning, and when there is no error
		/// at all the severity falls back to Error.
		/// </summary>
		public Severity Severity => Error?.Match(
			warehouse => Severity.Error,
			dependency => Severity.Warning,
			unexpected => Severity.Error)
			?? Severity.Error;

		public IStringFormatArguments? MessageArguments => StringFormatArguments.Empty
					.Add((string)(TypedString)_calculationSettings.Name.Display)
					.Add(Error?.Message ?? string.Empty);

		public bool? Validate() => _calculationSettings.Status.Match(
				valid => true,
				untested => (bool?)null,
				invalid => false);

		private ICalculationError? Error => _calculationSettings.Status.AsErrorOrNone().OrNull();
		private bool IsTemplateCalculation => _calculationSettings.AsCalculationTemplate().Any();
	}
}
