/*
 * Disposable root contract for the import, exposing each stage as its own sub-job: saving the data
 * source, loading cube settings and model, importing and configuring pipelines, saving them, and
 * importing date settings. Every getter may return null, so check each one before use.
 */
using System;
using JetBrains.Annotations;
using ObmeDor.Core.Jobs;
using ObmeDor.UICore;

namespace ObmeDor.UI.Jobs.CxMigration
{
    public interface IImportCxPipelinesRootJob : IJob, IDisposable
    {
        ISaveDataSourceResourceJob SaveDataSourceResourceJob { [CanBeNull] get; }

        LoadCubeSettingsJob LoadCubeSettingsJob { [CanBeNull] get; }

        LoadCubeModelJob LoadCubeModelJob { [CanBeNull] get; }

        IImportCxPipelinesJob ImportCxPipelinesJob { [CanBeNull] get; }

        IConfigureImportedPipelinesJob ConfigurePipelinesJob { [CanBeNull] get; }

        ISavePipelinesJob SavePipelinesJob { [CanBeNull] get; }

        IImportCxDateSettingsJob ImportCxDateSettingsJob { [CanBeNull] get; }
    }
}
