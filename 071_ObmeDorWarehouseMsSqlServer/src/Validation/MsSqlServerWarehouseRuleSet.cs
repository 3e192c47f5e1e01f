/*
 * Lists the connection-settings checks for a SQL Server warehouse. The server must be non-empty,
 * and the user name and password must be non-empty unless service authentication is used.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Warehouse.MsSqlServer.Validation
{
	public class MsSqlServerWarehouseRuleSet : IPluginRuleSet
	{
		public MsSqlServerWarehouseRuleSet(MsSqlServerServerConnectionInfo connectionInfo)
		{
			_connectionInfo = connectionInfo;
		}

		/// <summary>
		/// Builds new rule objects on each enumeration from the connection info captured at
		/// construction.
		/// </summary>
		public IEnumerable<IPluginValidationRule> Rules
		{
			get
			{
				yield return new FieldIsNotEmptyValidationRule(_connectionInfo.Server,
					MsSqlServerWarehouseValidationCode.ServerIsEmpty);

				yield return new UserNameIsNotEmptyValidationRule(_connectionInfo.Authentication,
					_connectionInfo.UserName);
				yield return new PasswordIsNotEmptyValidationRule(_connectionInfo.Authentication,
					_connectionInfo.Password);
			}
		}

		private readonly MsSqlServerServerConnectionInfo _connectionInfo;
	}
}
