/*
 * Contract for a job that imports one pipeline: it exposes the import information it produced, its
 * cube-settings table information and its messages.
 */
using System.Collections.Generic;
using ObmeDor.Core.Jobs;
using ObmeDor.MigrationAssistant.CubeSettings;

namespace ObmeDor.UI.Jobs.CxMigration
{
    public interface IImportCxPipelineJob : IJob
    {
        ImportCxPipelineJobInformation ImportCxPipelineInformation { get; }
        
        CubeSettingsTableInformation TableInformation { get; }

        IReadOnlyList<string> Messages { get; }
    }
}
