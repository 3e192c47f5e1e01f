/*
 * Builds the ordered child list for a process or a process-and-publish model job. A view model is
 * yielded only for sub-jobs that exist or qualify, always in this order: status check, license
 * check, validation, publish, warehouse, cube, picklists, maintenance, published-model update, and
 * finally cleanup. The time formatter, script factory and both message providers are passed to
 * whichever children need them. The method is a lazy iterator, so each enumeration inspects the
 * job again and reflects the sub-jobs present at that moment.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.UI.Processing;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using TimeFormatter = Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class ProcessModelResourceJobViewModelProvider : IProcessModelResourceJobViewModelProvider
    {
        private readonly TimeFormatter.ITimeFormatter timeFormatter;
        private readonly IProcessScriptJobViewModelFactory processScriptJobViewModelFactory;
        private readonly IFromDataSourceMaterializationJobMessageViewModelsProvider dataSourceMessageProvider;
        private readonly ISourceMaterializationJobMessageViewModelsProvider sourceMessageProvider;

        public ProcessModelResourceJobViewModelProvider(
            TimeFormatter.ITimeFormatter timeFormatter,
            IProcessScriptJobViewModelFactory processScriptJobViewModelFactory,
            IFromDataSourceMaterializationJobMessageViewModelsProvider dataSourceMessageProvider,
            ISourceMaterializationJobMessageViewModelsProvider sourceMessageProvider)
        {
            this.timeFormatter = timeFormatter;
            this.processScriptJobViewModelFactory = processScriptJobViewModelFactory;
            this.dataSourceMessageProvider = dataSourceMessageProvider;
            this.sourceMessageProvider = sourceMessageProvider;
        }

        public IEnumerable<IJobViewModelTreeNode> GetChildJobViewModels(IProcessModelResourceJob job)
        {
            // The status check appears only when its result is Success; any other result hides it.
            if (job.CheckCubeNeedsRepublishingJob.Result == Core.Jobs.JobResult.Success)
            {
                yield return new CheckCubeStatusJobViewModel(job.CheckCubeNeedsRepublishingJob, this.timeFormatter);
            }

            // The license check is always listed.
            yield return new CheckDataSourceLicenseJobViewModel(job.CheckDataSourceLicenseJob, this.timeFormatter);

            // The null-conditional operator makes a null ValidatingPublishAndProcessJob skip the
            // validation, publish and process sections.
            if (job.ValidatingPublishAndProcessJob?.ValidationJob != null)
            {
                yield return this.CreateValidationJobViewModel(job.ValidatingPublishAndProcessJob.ValidationJob);
            }

            if (job.ValidatingPublishAndProcessJob?.PublishAndProcessJob.PublishJob != null)
            {
                yield return new PublishJobViewModel(job.ValidatingPublishAndProcessJob.PublishAndProcessJob.PublishJob, this.timeFormatter, this.processScriptJobViewModelFactory);
            }

            // The empty property pattern binds processJob only when the process job is non-null.
            if (job.ValidatingPublishAndProcessJob?.PublishAndProcessJob.ProcessJob is { } processJob)
            {
                // The warehouse node depends on the bootstrapping job. The other warehouse-related
                // sub-jobs are passed wrapped with Maybe().
                if (processJob.BootstrappingProcessWarehouseJob != null)
                {
                    yield return new ProcessWarehouseJobViewModel(
                        processJob.ApplyMaxDopJob.Maybe(),
                        processJob.InitializeWarehouseTimestampJob.Maybe(),
                        processJob.CleanWarehouseRelationshipsJob.Maybe(),
                        processJob.BootstrappingProcessWarehouseJob,
                        processJob.BootstrappingProcessWarehouseJob.ProcessWarehouseJob.Maybe(),
                        processJob.MaterializePipelineRelationshipsJob.Maybe(),
                        this.timeFormatter,
                        this.processScriptJobViewModelFactory,
                        this.dataSourceMessageProvider,
                        this.sourceMessageProvider,
                        job.ModelSubResourcePropertiesProvider);
                }

                if (processJob.CubeJob != null)
                {
                    yield return new ProcessCubeJobViewModel(
                        processJob.CubeJob,
                        processJob.SyncReportingCalculationsJob.Maybe(),
                        this.timeFormatter);
                }

                // Picklist loading appears only when the group has at least one picklist job.
                if (processJob.LoadPicklistMembersJobGroup.LoadPicklistJobs.Any())
                {
                    yield return new LoadAllPicklistMembersJobViewModel(processJob.LoadPicklistMembersJobGroup, this.timeFormatter);
                }

                if (processJob.WarehouseMaintenanceJob != null)
                {
                    yield return new WarehouseMaintenanceJobViewModel(processJob.WarehouseMaintenanceJob, this.timeFormatter);
                }
            }

            // Match returns null for a process-only job, so the update step appears only for a
            // process-and-publish job whose update job is set.
            var updatePublishedModelJob = job.Match(
                process => null,
                processAndPublish => processAndPublish.UpdatePublishedModelJob);
            if (updatePublishedModelJob != null)
            {
                yield return new UpdatePublishedModelJobViewModel(updatePublishedModelJob, this.timeFormatter);
            }

            // Cleanup is always yielded and always comes last.
            yield return new PostProcessCleanupJobViewModel(
                job.PostProcessCleanupJob,
                this.timeFormatter);
        }

        /// <summary>
        /// Each call creates a new ValidationMessageProvider for the validation node.
        /// </summary>
        private ValidateModelJobViewModel CreateValidationJobViewModel(IValidationJob<IModelRuleSet> validationJob) =>
            new ValidateModelJobViewModel(validationJob, this.timeFormatter, new ValidationMessageProvider());
    }
}
