/*
 * Requires the pipeline behind a role's schema permissions to be marked for reporting, and names
 * the pipeline on failure. Validate returns null for roles with all schema access and for invalid
 * pipelines, so Resolve is called only on a valid pipeline, and then it returns that pipeline's
 * ForReporting flag.
 */
using System;
using Pelvazo.Exceptions;

namespace ObmeDor.Core.DomainModel.Validation.Role;

internal class RoleSchemaPipelineIsForReportingValidationRule : IValidationRule
{
	public RoleSchemaPipelineIsForReportingValidationRule(IValidationContext validationContext)
	{
		this.ValidationContext = validationContext;
	}

	public Enum Code
	{
		get { return ValidationCode.RoleSchemaPipelineNotForReporting; }
	}

	public IValidationContext ValidationContext { get; }

	public Severity Severity
	{
		get { return Severity.Error; }
	}

	public IStringFormatArguments MessageArguments
	{
		get { return new StringFormatArguments(this.ValidationContext.RoleSchemaPipeline.Pipeline.Name); }
	}

	public bool? Validate()
	{
		if (this.ValidationContext.Role.Permissions.SchemaPermissions.AllAccess)
			return null;

		// If we don't have a valid pipeline - this rule doesn't apply.
		if (!this.ValidationContext.RoleSchemaPipeline.Pipeline.IsValid)
			return null;

		return this.ValidationContext.RoleSchemaPipeline.Pipeline.Resolve().ForReporting;
	}
}
