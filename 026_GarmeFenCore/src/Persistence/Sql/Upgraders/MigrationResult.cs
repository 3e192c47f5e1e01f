/*
 * Internal outcome of one migration: migrated, skipped, error or deleted.
 */
namespace GarmeFen.Core.Persistence.Sql.Upgraders
{
	enum MigrationResult
	{
		Migrated,
		Skipped,
		Error,
		Deleted
	}
}
