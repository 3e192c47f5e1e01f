/*
 * Makes sure a SQL user with the given name and password is present.
 */
namespace GarmeFen.Core.Persistence.Sql
{
	public interface ISqlDatabaseReadOnlyUserCreator
	{
		void EnsureSqlUserExists(string username, string password);
	} 
}
