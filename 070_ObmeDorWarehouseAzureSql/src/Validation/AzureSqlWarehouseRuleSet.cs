using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Warehouse.MsSqlServer.Validation;

namespace ObmeDor.Warehouse.AzureSql.Validation
{
	/// <summary>
	/// Rules of a bring-your-own Azure SQL warehouse connection (written from its caller and its
	/// SQL Server sibling, MsSqlServerWarehouseRuleSet): a server is always needed; a user name and
	/// password only when they go into the connection string (Sql and User sign-in), not for an
	/// Entra access token.
	/// </summary>
	public class AzureSqlWarehouseRuleSet : IPluginRuleSet
	{
		public AzureSqlWarehouseRuleSet(AzureSqlServerConnectionInfo connectionInfo)
		{
			_connectionInfo = connectionInfo;
		}

		public IEnumerable<IPluginValidationRule> Rules
		{
			get
			{
				yield return new FieldIsNotEmptyValidationRule(_connectionInfo.Server,
					MsSqlServerWarehouseValidationCode.ServerIsEmpty);

				if (_connectionInfo.Authentication == AzureSqlAuthentication.Entra)
					yield break;

				yield return new FieldIsNotEmptyValidationRule(_connectionInfo.UserName,
					MsSqlServerWarehouseValidationCode.UserNameIsEmpty);
				yield return new FieldIsNotEmptyValidationRule(_connectionInfo.Password,
					MsSqlServerWarehouseValidationCode.PasswordIsEmpty);
			}
		}

		private readonly AzureSqlServerConnectionInfo _connectionInfo;
	}
}
