/*
 * Root of the Cx migration job tree. It takes its state from the root job through a
 * JobStateProvider and lists the steps in a fixed order: save data source, load cube settings,
 * load cube model, import date settings, import pipelines, configure pipelines, save pipelines.
 */
using System.Collections.Generic;
using ObmeDor.UI.Jobs.CxMigration;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.CxMigration;

internal class ImportCxPipelinesRootJobViewModel(IImportCxPipelinesRootJob job, ITimeFormatter timeFormatter) : JobViewModelTreeNode(new JobStateProvider(job)), IJobViewModelTreeRootNode
{
    public override IEnumerable<IJobViewModelTreeNode> ChildJobs
    {
        get
        {
            // The save-data-source node is yielded with no null check. Every later step is left
            // out when its job is null, and no placeholder takes its place.
            yield return new SaveDataSourceResourceJobViewModel(job.SaveDataSourceResourceJob, timeFormatter);

            if (job.LoadCubeSettingsJob is not null)
                yield return new LoadCubeSettingsJobViewModel(job.LoadCubeSettingsJob, timeFormatter);

            if (job.LoadCubeModelJob is not null)
                yield return new LoadCubeModelJobViewModel(job.LoadCubeModelJob, timeFormatter);

            if (job.ImportCxDateSettingsJob is not null)
                yield return new ImportCxDateSettingsJobViewModel(job.ImportCxDateSettingsJob, timeFormatter);

            if (job.ImportCxPipelinesJob is not null)
                yield return new ImportCxPipelinesJobViewModel(job.ImportCxPipelinesJob, timeFormatter);

            if (job.ConfigurePipelinesJob is not null)
                yield return new ConfigureImportedPipelinesJobViewModel(job.ConfigurePipelinesJob, timeFormatter);

            if (job.SavePipelinesJob is not null)
                yield return new SavePipelinesJobViewModel(job.SavePipelinesJob, timeFormatter);
        }
    }
}
