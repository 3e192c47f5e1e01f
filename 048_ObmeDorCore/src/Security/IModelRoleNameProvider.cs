/*
 * Supplies a role name; the warehouse options hydrater takes one of these.
 */
namespace ObmeDor.Core.Security
{
	
	public interface IModelRoleNameProvider
	{
		string Name { get; }
	}
}
