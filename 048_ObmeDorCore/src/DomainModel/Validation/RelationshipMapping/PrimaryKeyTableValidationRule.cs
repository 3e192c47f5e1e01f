/*
 * Error rule that fails when the relationship's primary-key reference is no longer valid; with no
 * reference at all it gives no verdict.
 */
using System;

namespace ObmeDor.Core.DomainModel.Validation.RelationshipMapping
{
	internal class PrimaryKeyTableValidationRule : IValidationRule
	{
		public PrimaryKeyTableValidationRule(IValidationContext validationContext)
		{
			ValidationContext = validationContext;
		}

		public Enum Code => ValidationCode.RelationshipPkTableMissing;

		public IValidationContext ValidationContext { get; }

		public Severity Severity => Severity.Error;

		/// <summary>
		/// Reads PrimaryKeyReference.Name without a null check. Validator reads these arguments
		/// only after a false result, which needs a non-null reference.
		/// </summary>
		public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.PipelineRelationshipBase.Name.DefaultCultureValue)
				.Add(ValidationContext.PipelineRelationshipBase.PrimaryKeyReference.Name);

		public bool? Validate()
		{
			if (ValidationContext.PipelineRelationshipBase.PrimaryKeyReference == null)
			{
				return null;
			}
			return ValidationContext.PipelineRelationshipBase.PrimaryKeyReference.IsValid;
		}
	}
}
