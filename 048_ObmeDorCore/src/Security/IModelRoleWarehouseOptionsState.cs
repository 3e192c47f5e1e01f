/*
 * Stored warehouse options: the SQL user state and the CreateAdUsers flag.
 */
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Security
{
	public interface IModelRoleWarehouseOptionsState
	{
		IModelRoleSqlUserState SqlUser { get; }
		bool CreateAdUsers { get; set; }
	}
}
