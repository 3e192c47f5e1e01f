/*
 * Validates the user name of the SQL user that a role's warehouse options ask to create, using a
 * user name checker obtained from the factory. When CreateSqlUser is false the rule returns null
 * and the name is not checked.
 */
using System;
using ObmeDor.Core.Security;
using ObmeDor.Core.DomainModel.Validation.Model;

namespace ObmeDor.Core.DomainModel.Validation.Role;

internal class RoleSqlUserNameValidationRule : IValidationRule
{
	private IModelRoleWarehouseOptions _warehouseOptions;
	private IModelNameCheckerFactory _modelNameCheckerFactory;

	public RoleSqlUserNameValidationRule(IValidationContext validationContext, IModelRoleWarehouseOptions warehouseOptions, IModelNameCheckerFactory nameCheckerFactory)
	{
		_warehouseOptions = warehouseOptions;
		_modelNameCheckerFactory = nameCheckerFactory;
		this.ValidationContext = validationContext;
	}

	public Enum Code
	{
		get { return ValidationCode.RoleSqlUserNameInvalid; }
	}

	public IValidationContext ValidationContext { get; }

	public Severity Severity
	{
		get { return Severity.Error; }
	}

	public IStringFormatArguments MessageArguments
	{
		get { return new StringFormatArguments(_warehouseOptions.SqlUser.UserName); }
	}

	public bool? Validate()
	{
		if (!_warehouseOptions.CreateSqlUser)
			return null;

		// A new checker is created on each call, and the result is what IsNameValid returns for
		// the configured name.
		return _modelNameCheckerFactory.CreateUserNameChecker().IsNameValid(_warehouseOptions.SqlUser.UserName);
	}
}
