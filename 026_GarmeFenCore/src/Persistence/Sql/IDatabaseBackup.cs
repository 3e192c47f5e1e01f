/*
 * Backup under the current identity or given domain credentials, plus a CanBackup check.
 */
namespace GarmeFen.Core.Persistence.Sql
{
    public interface IDatabaseBackup
    {
        void BackupDatabase();
        void BackupDatabase(string domainUserName, string password);
        bool CanBackup();
    }
}
