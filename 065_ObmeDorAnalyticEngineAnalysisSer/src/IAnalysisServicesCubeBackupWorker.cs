/*
 * Writes a backup of the given AMO database to the named backup file.
 */
using Microsoft.AnalysisServices;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IAnalysisServicesCubeBackupWorker
    {
        void BackupDatabase(Database database, string backupFile);
    }
}
