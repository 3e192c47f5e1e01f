/*
 * Checks that the pipeline a union step points to still resolves, and reports an error when it
 * does not.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
	internal class UnionPipelineExistsValidationRule : IValidationRule
	{
		private IHydratedUnionSettings _settings;
		public UnionPipelineExistsValidationRule(IValidationContext validationContext, IHydratedUnionSettings settings)
		{
			_settings = settings;
			ValidationContext = validationContext;
		}

		public Enum Code => ValidationCode.UnionMissingUnionPipeline;

		public IValidationContext ValidationContext { get; }

		public Severity Severity => Severity.Error;

		/// <summary>
		/// When the union pipeline object is null, the message uses an empty name.
		/// </summary>
		public IStringFormatArguments? MessageArguments => new StringFormatArguments(_settings.UnionPipeline?.Name.Display.DefaultCultureValue ?? string.Empty);

		public bool? Validate()
		{
			// With no reference set there is nothing to check, so the result is null rather than a
			// failure.
			if (_settings.UnionPipelineReference == null) return null;
			return _settings.UnionPipelineReference.IsValid;
		}
	}
}
