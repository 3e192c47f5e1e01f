/*
 * Turns a ModelProcessConfiguration into a short localized summary of its notable processing
 * options. Three iterator methods produce the warehouse, cube and maintenance phrases lazily;
 * these are concatenated in that order and joined with CalendarText.MinorDelimiter. Only the cube
 * part depends on instance state, namely the in-cloud setting.
 */
namespace ObmeDor.UI.Processing
{
    using System.Collections.Generic;
    using System.Linq;
    using Autofac.AttributeExtensions;
    using GarmeFen.Core.Settings.New;
    using ObmeDor.Core.DomainModel.Processing;
    using ObmeDor.UI.Localization;
    using System;
    using ObmeDor.Core.IncrementalLoad;
    using static Pelvazo.Text.StringExtensions;

    [SingleInstance(As = new[] { typeof(IProcessConfigurationSummaryFormatter) })]
    public class ProcessConfigurationSummaryFormatter : IProcessConfigurationSummaryFormatter
    {
        private readonly IIsInCloudSetting isInCloud;

        public ProcessConfigurationSummaryFormatter(IIsInCloudSetting isInCloud)
        {
            this.isInCloud = isInCloud;
        }

        public string Format(ModelProcessConfiguration configuration)
        {
            return GetProcessOptionText(configuration).Join(CalendarText.MinorDelimiter);
        }

        private IEnumerable<string> GetProcessOptionText(ModelProcessConfiguration configuration)
        {
            return GetProcessWarehouseSummary(configuration)
                .Concat(GetProcessCubeSummary(configuration))
                .Concat(GetMaintenanceSummary(configuration));
        }

        private static IEnumerable<string> GetProcessWarehouseSummary(ModelProcessConfiguration configuration)
        {
            if (configuration.ProcessWarehouse)
            {
                // Migration adds at most one phrase: staged data when nothing is migrated,
                // otherwise the skip note, and only when skipping is on.
                if (!configuration.MigrateSourceData)
                {
                    yield return ProcessText.UseStagedData;
                }
                else if (configuration.SkipPreviouslyMigratedPipelines)
                {
                    yield return ProcessText.SkipPreviouslyMigratedPipelines;
                }

                if (!configuration.MaterializeResult)
                {
                    yield return ProcessText.NoPipelineMaterialization;
                }

                if (configuration.ExcludeDependencies)
                {
                    yield return ProcessText.ExcludeDependencies;
                }

                // Load types other than FullRefresh and Quick add no phrase.
                if (configuration.ProcessDataLoadType == ProcessDataLoadType.FullRefresh)
                {
                    yield return ProcessText.FullRefresh;
                }
                else if (configuration.ProcessDataLoadType == ProcessDataLoadType.Quick)
                {
                    yield return ProcessText.QuickIncremental;
                }

                if (!configuration.AllDataSourcesSelected)
                {
                    // The count of selected ids is formatted into the plural text and also passed
                    // to OrPlural, which picks between that text and the single-item text.
                    yield return ProcessText.OneDataSource.OrPlural(ProcessText.XDataSources.FormatWith(configuration.SelectedDataSourceIds.Count), configuration.SelectedDataSourceIds.Count);
                }

                if (!configuration.AllPipelinesSelected)
                {
                    yield return ProcessText.OnePipeline.OrPlural(ProcessText.XPipelines.FormatWith(configuration.SelectedPipelineIds.Count), configuration.SelectedPipelineIds.Count);
                }

                if (!configuration.AllDataScriptsSelected)
                {
                    yield return ProcessText.OneDatabaseScript.OrPlural(ProcessText.XDatabaseScripts.FormatWith(configuration.SelectedDataScriptIds.Count), configuration.SelectedDataScriptIds.Count);
                }
            }
            else
            {
                // When the warehouse is not processed, all other warehouse options are ignored and
                // only NoWarehouse is reported.
                yield return ProcessText.NoWarehouse;
            }
        }

        private IEnumerable<string> GetProcessCubeSummary(ModelProcessConfiguration options)
        {
            // When ProcessCube is false, the offline and backup flags are ignored and only NoCube
            // is reported.
            if (options.ProcessCube)
            {
                if (options.ProcessCubeOffline)
                {
                    yield return ProcessText.ProcessCubeOffline;
                }

                // The backup note is left out when the in-cloud setting is true, even if
                // BackupCube is set.
                if (options.BackupCube && !this.isInCloud.Value)
                {
                    yield return ProcessText.BackupCube;
                }
            }
            else
            {
                yield return ProcessText.NoCube;
            }
        }

        // Yields nothing when maintenance is off, so the summary then ends with the cube part.
        private static IEnumerable<string> GetMaintenanceSummary(ModelProcessConfiguration options)
        {
            if (options.RunWarehouseMaintenance)
            {
                yield return ProcessText.WarehouseMaintenance;
            }
        }
    }
}
