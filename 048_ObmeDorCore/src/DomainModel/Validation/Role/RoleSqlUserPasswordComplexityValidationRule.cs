/*
 * Checks the password of the SQL user that a role's warehouse options ask to create against
 * length, user-name and character-class requirements. Validate runs the three checks in order and
 * stops at the first failure, which stores the matching detail text that MessageArguments returns,
 * so the message is meaningful only after Validate has returned false.
 */
using System;
using System.Linq;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role;

internal class RoleSqlUserPasswordComplexityValidationRule : IValidationRule
{
	private IModelRoleWarehouseOptions _warehouseOptions;
	/// <summary>
	/// Starts empty and is overwritten by whichever check fails; Validate does not reset it between
	/// calls.
	/// </summary>
	private string _errorMessage;

	public RoleSqlUserPasswordComplexityValidationRule(IValidationContext validationContext, IModelRoleWarehouseOptions warehouseOptions)
	{
		_warehouseOptions = warehouseOptions;
		this.ValidationContext = validationContext;
		_errorMessage = "";
	}

	public Enum Code
	{
		get { return ValidationCode.RoleSqlUserPasswordNotComplexEnough; }
	}

	public IValidationContext ValidationContext { get; }

	public Severity Severity
	{
		get { return Severity.Error; }
	}

	public IStringFormatArguments MessageArguments
	{
		get { return new StringFormatArguments(_errorMessage); }
	}

	public bool? Validate()
	{
		if (!_warehouseOptions.CreateSqlUser)
			return null;
		return PasswordLengthIsValid() && PasswordDoesNotContainUsername() && PasswordIsComplexEnough();
	}

	private bool PasswordLengthIsValid()
	{
		// Allowed lengths run from 8 to 128 characters inclusive, so 7 or 129 characters fail.
		if (_warehouseOptions.SqlUser.Password.Length < 8 || _warehouseOptions.SqlUser.Password.Length > 128)
		{
			_errorMessage = ValidationCodeText.ValidationDetails_RoleSqlPasswordLengthRequirements;
			return false;
		}
		return true;
	}

	private bool PasswordDoesNotContainUsername()
	{
		// The match is ordinal and case-sensitive, and an empty user name is contained in any
		// password.
		if (_warehouseOptions.SqlUser.Password.Contains(_warehouseOptions.SqlUser.UserName))
		{
			_errorMessage = ValidationCodeText.ValidationDetails_RoleSqlPasswordMustNotContainUsername;
			return false;
		}
		return true;
	}

	private bool PasswordIsComplexEnough()
	{
		if (!PasswordHasAtLeast3PointsOfComplexity(_warehouseOptions.SqlUser.Password))
		{
			_errorMessage = ValidationCodeText.ValidationDetails_RoleSqlPasswordComplexityRequirements;
			return false;
		}

		return true;
	}

	/// <summary>
	/// From http://msdn.microsoft.com/en-us/library/ms161962.aspx "Password complexity"
	/// </summary>
	private static bool PasswordHasAtLeast3PointsOfComplexity(string password)
	{
		// Counts how many classes appear among digits, upper-case letters, lower-case letters and
		// all other characters, such as punctuation or spaces; for example "Abcdefg1" scores 3 and
		// passes, while "abcdefg!" scores 2 and fails.
		int points = 0;
		if (password.Any(c => char.IsDigit(c)))
			points++;
		if (password.Any(c => char.IsUpper(c)))
			points++;
		if (password.Any(c => char.IsLower(c)))
			points++;
		if (password.Any(c => !char.IsLetterOrDigit(c)))
			points++;
		return points >= 3;
	}
}
