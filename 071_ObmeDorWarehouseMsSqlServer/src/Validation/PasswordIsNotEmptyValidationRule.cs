/*
 * Requires a non-empty password except under service authentication, where validation yields null
 * and the base check is not run.
 */
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Warehouse.MsSqlServer.Validation
{
	public class PasswordIsNotEmptyValidationRule : FieldIsNotEmptyValidationRule
	{
		private readonly DatabaseAuthentication _authentication;

		public PasswordIsNotEmptyValidationRule(DatabaseAuthentication authentication, string password)
			: base(password, MsSqlServerWarehouseValidationCode.PasswordIsEmpty)
		{
			_authentication = authentication;
		}

		public override bool? DoValidate()
		{
			// Service authentication supplies no password, so null is returned in place of a pass
			// or a fail.
			if (_authentication == DatabaseAuthentication.Service)
				return null;
			return base.DoValidate();
		}
	}
}
