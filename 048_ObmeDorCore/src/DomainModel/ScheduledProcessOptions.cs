/*
 * Carries the options a scheduled process runs with: parallelism limits and selected pipelines,
 * tags, data scripts, data sources and companies, with an all-selected flag for each but tags,
 * plus the inherited processing switches. The parameterless constructor leaves every list null,
 * every flag false and both limits zero; the model-based one starts with empty lists, every
 * all-selected flag on, and the model's limits.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.DomainModel
{
    public class ScheduledProcessOptions : ProcessOptionsBase
    {
        public ScheduledProcessOptions()
        {
        }

        public ScheduledProcessOptions(ModelProcessOptions modelProcessOptions)
        {
            SelectedTags = new List<PipelineTag>();
            SelectedPipelineIds = new List<DomainObjectId>();
            AllPipelinesSelected = true;
            SelectedDataScriptIds = new List<ProcessScriptId>();
            AllDataScriptsSelected = true;
            SelectedDataSourceIds = new List<DomainObjectId>();
            AllDataSourcesSelected = true;
            SelectedCompanies = new List<CompanyValue>();
            AllCompaniesSelected = true;
            MigrateSourceData = true;
            MaterializeResult = true;
            // ProcessCubeOffline, BackupCube and ProcessDataLoadType are not set here and keep
            // their type defaults.
            ExcludeDependencies = false;
            ProcessCube = true;
            ProcessWarehouse = true;

            // The limits are copied as values once; this class never reads
            // InheritParallelSettingsFromModel itself.
            InheritParallelSettingsFromModel = true;
            MaxParallelMaterializeResult = modelProcessOptions.MaxParallelMaterializeResult;
            MaxParallelMaterializeSource = modelProcessOptions.MaxParallelMaterializeSource;

        }
        public int MaxParallelMaterializeResult { get; set; }

        public int MaxParallelMaterializeSource { get; set; }

        public bool InheritParallelSettingsFromModel { get; set; }

        public IReadOnlyList<DomainObjectId> SelectedPipelineIds { get; set; }

        public IReadOnlyList<PipelineTag> SelectedTags { get; set; }

        public bool AllPipelinesSelected { get; set; }

        public IReadOnlyList<ProcessScriptId> SelectedDataScriptIds { get; set; }

        public bool AllDataScriptsSelected { get; set; }

        public IReadOnlyList<DomainObjectId> SelectedDataSourceIds { get; set; }

        public bool AllDataSourcesSelected { get; set; }

        public IReadOnlyList<CompanyValue> SelectedCompanies { get; set; }

        public bool AllCompaniesSelected { get; set; }
    }
}
