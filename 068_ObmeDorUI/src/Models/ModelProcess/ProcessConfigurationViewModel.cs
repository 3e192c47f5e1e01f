/*
 * Gives the UI an editable view over a ProcessConfiguration. Most properties pass straight through
 * to the configuration or its Options object. Only UseSchedule, ScheduleKind and the schedule
 * wrappers stamp LastModified with the clock's current instant, so the option setters here change
 * values without updating that stamp. Changing ScheduleKind swaps in a brand new schedule from one
 * of the two factories. Schedule wraps whichever kind is stored in a matching view model that
 * writes back into the same configuration.
 */
using System;
using System.Collections.Generic;
using NodaTime;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.DataSource.Schema;
using Pelvazo.Collections;

namespace ObmeDor.UI.Models.ModelProcess
{
    [UsedInTypeScript]
    public class ProcessConfigurationViewModel
    {
        private readonly ProcessConfiguration _configuration;
        /// <summary>
        /// Used only when ScheduleKind is set, to build a fresh daily schedule.
        /// </summary>
        private readonly DailyScheduleFactory _dailyScheduleFactory;
        private readonly IntervalScheduleFactory _intervalScheduleFactory;
        private readonly IClock _clock;

        public ProcessConfigurationViewModel(
            ProcessConfiguration configuration, 
            DailyScheduleFactory dailyScheduleFactory, 
            IntervalScheduleFactory intervalScheduleFactory, 
            IClock clock)
        {
            _configuration = configuration;
            _dailyScheduleFactory = dailyScheduleFactory;
            _intervalScheduleFactory = intervalScheduleFactory;
            _clock = clock;
        }

        public Guid Id => _configuration.Id;
        public string Name
        {
            get => _configuration.Name;
            set => _configuration.Name = value;
        }

        public bool ProcessWarehouse
        {
            get => _configuration.Options.ProcessWarehouse;
            set => _configuration.Options.ProcessWarehouse = value;
        }

        public ProcessDataLoadType ProcessDataLoadType
        { 
            get => _configuration.Options.ProcessDataLoadType;
            set => _configuration.Options.ProcessDataLoadType = value;
        }

        public bool MigrateSourceData
        { 
            get => _configuration.Options.MigrateSourceData;
            set => _configuration.Options.MigrateSourceData = value;
        }

        public bool ExcludeDependencies 
        { 
            get => _configuration.Options.ExcludeDependencies;
            set => _configuration.Options.ExcludeDependencies = value;
        }

        public bool MaterializeResult {
            get => _configuration.Options.MaterializeResult;
            set => _configuration.Options.MaterializeResult = value;
        }

        public int MaxParallelMaterializeSource {
            get => _configuration.Options.MaxParallelMaterializeSource;
            set => _configuration.Options.MaxParallelMaterializeSource = value;
        }

        public int MaxParallelMaterializeResult {
            get => _configuration.Options.MaxParallelMaterializeResult;
            set => _configuration.Options.MaxParallelMaterializeResult = value;
        }

        public bool OverrideModelParallelSettings {
            // The stored flag has the opposite meaning, so both directions negate it: overriding
            // is true exactly when inheriting from the model is false.
            get => !_configuration.Options.InheritParallelSettingsFromModel;
            set => _configuration.Options.InheritParallelSettingsFromModel = !value;
        }

        public bool ProcessCube
        {
            get => _configuration.Options.ProcessCube;
            set => _configuration.Options.ProcessCube = value;
        }

        public bool ProcessCubeOffline
        {
            get => _configuration.Options.ProcessCubeOffline;
            set => _configuration.Options.ProcessCubeOffline = value;
        }

        public bool BackupCube
        {
            get => _configuration.Options.BackupCube;
            set => _configuration.Options.BackupCube = value;
        }

        public bool UseSchedule
        {
            get => _configuration.UseSchedule;
            set 
            {
                _configuration.UseSchedule = value;
                _configuration.LastModified = _clock.GetCurrentInstant();
            }
        }

        public ScheduleKind ScheduleKind
        {
            // Reads the kind through a newly built schedule wrapper, so it always reflects the
            // schedule object currently stored.
            get => Schedule.Kind;
            set
            {
                // Daily gets a daily schedule and every other value gets an interval schedule;
                // either way the previous schedule and its settings are replaced, not converted.
                _configuration.Schedule = (ScheduleKind) value switch
                {
                    ScheduleKind.Daily => _dailyScheduleFactory.Create(),
                    _ => _intervalScheduleFactory.Create()
                };
                _configuration.LastModified = _clock.GetCurrentInstant();
            }
        }

        /// <summary>
        /// The selection lists below are read-only here; they change only through the underlying
        /// Options.
        /// </summary>
        public IEnumerable<DomainObjectId> PipelineIds => _configuration.Options.SelectedPipelineIds.NotNull();
        public bool AllPipelinesSelected => _configuration.Options.AllPipelinesSelected;

        public IEnumerable<PipelineTag> Tags => _configuration.Options.SelectedTags.NotNull();

        public IEnumerable<ProcessScriptId> DataScriptIds => _configuration.Options.SelectedDataScriptIds.NotNull();

        public bool AllDataScriptsSelected => _configuration.Options.AllDataScriptsSelected;

        public IEnumerable<CompanyValue> SelectedCompanies => _configuration.Options.SelectedCompanies;

        public bool AllCompaniesSelected => _configuration.Options.AllCompaniesSelected;

        public IEnumerable<DomainObjectId> DataSourceIds => _configuration.Options.SelectedDataSourceIds.NotNull();

        public bool AllDataSourcesSelected => _configuration.Options.AllDataSourcesSelected;

        public ProcessEmailTrigger EmailOn
        {
            get => _configuration.SendEmail;
            set => _configuration.SendEmail = value;
        }

        /// <summary>
        /// Match runs the branch for the stored schedule's kind, and casting one branch to the
        /// interface gives both lambdas the same result type. A new wrapper is built on each read,
        /// but it points at the same schedule and configuration, so edits through it persist.
        /// </summary>
        public IProcessScheduleViewModel Schedule => _configuration.Schedule.Match(
            daily => new DailyScheduleViewModel(daily, _configuration, _clock),
            interval => new IntervalScheduleViewModel(interval, _configuration, _clock) as IProcessScheduleViewModel);
    }
}
