/*
 * Warehouse settings for a role: the CreateSqlUser and CreateAdUsers flags plus the SQL user.
 */
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Security
{
	public interface IModelRoleWarehouseOptions
	{
		bool CreateSqlUser { get; set; }
		IModelRoleSqlUser SqlUser { get; }
		bool CreateAdUsers { get; set; }
	}
}
