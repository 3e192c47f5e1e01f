/*
 * Fails a role that has all-member access when the reporting feature is not licensed. Validate
 * passes when the license judge reports the feature as licensed, or when AllMemberAccess equals
 * false, so an unlicensed role without all-member access is accepted. The message takes no
 * arguments.
 */
using System;

namespace ObmeDor.Core.DomainModel.Validation.Role;

internal class RoleLicensedForAllMemberAccessRule : IValidationRule
{
	private IIsLicensedForReportingFeatureJudge _isLicensedForReportingFeatureJudge;

	public RoleLicensedForAllMemberAccessRule(IValidationContext validationContext, IIsLicensedForReportingFeatureJudge isLicensedForReportingFeatureJudge)
	{
		_isLicensedForReportingFeatureJudge = isLicensedForReportingFeatureJudge;
		this.ValidationContext = validationContext;
	}

	public Enum Code
	{
		get { return ValidationCode.RoleNotLicensedForAllMemberAccess; }
	}

	public IValidationContext ValidationContext { get; }

	public Severity Severity
	{
		get { return Severity.Error; }
	}

	public IStringFormatArguments MessageArguments
	{
		get { return new StringFormatArguments(); }
	}

	public bool? Validate()
	{
		return _isLicensedForReportingFeatureJudge.IsLicensedForReportingFeature || (ValidationContext.Role.AllMemberAccess == false);
	}
}
