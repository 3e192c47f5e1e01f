/*
 * Requires a non-empty user name except under service authentication, where validation yields null
 * and the base check is not run.
 */
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Warehouse.MsSqlServer.Validation
{
	public class UserNameIsNotEmptyValidationRule : FieldIsNotEmptyValidationRule
	{
		private readonly DatabaseAuthentication _authentication;

		public UserNameIsNotEmptyValidationRule(DatabaseAuthentication authentication, string userName)
			: base(userName, MsSqlServerWarehouseValidationCode.UserNameIsEmpty)
		{
			_authentication = authentication;
		}

		public override bool? DoValidate()
		{
			// Service authentication supplies no user name, so null is returned in place of a pass
			// or a fail.
			if (_authentication == DatabaseAuthentication.Service)
				return null;
			return base.DoValidate();
		}
	}
}
