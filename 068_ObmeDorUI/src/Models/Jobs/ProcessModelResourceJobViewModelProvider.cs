/*
 * Builds the child job nodes shown under a model processing run, yielding them lazily in a fixed
 * order. The order is: cube republish check, data source license check, validation, publish,
 * warehouse processing, cube processing, Tableau jobs, published-model update, and cleanup.
 * Optional stages are left out when their job is absent. Every child receives the injected time
 * formatter, and some also get the script factory or help link generator.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Licensing;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Api.Processing;
using ObmeDor.UI.Models.Processing;
using ObmeDor.Core.Localization;
using ObmeDor.Core.WarehouseMetaData;
using ObmeDor.SerializationModel;
using ObmeDor.UICore;
using ObmeDor.UICore.DataSource;
using ObmeDor.UICore.DataSources;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.DataSource.Security;
using ObmeDor.UICore.Localization;
using ObmeDor.UICore.Security;
using ObmeDor.UICore.Validation;
using Pelvazo.Utilities;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;

namespace ObmeDor.UI.Models.Jobs
{
    public class ProcessModelResourceJobViewModelProvider : IProcessModelResourceJobViewModelProvider
    {
        private readonly Time.Formatting.TimeFormatter.ITimeFormatter _timeFormatter;
        private readonly IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;
        private readonly IHelpUrlGenerator _helpUrlGenerator;

        public ProcessModelResourceJobViewModelProvider(
            Time.Formatting.TimeFormatter.ITimeFormatter timeFormatter,
            IProcessScriptJobViewModelFactory processScriptJobViewModelFactory,
            IHelpUrlGenerator helpUrlGenerator)
        {
            _timeFormatter = timeFormatter;
            _processScriptJobViewModelFactory = processScriptJobViewModelFactory;
            _helpUrlGenerator = helpUrlGenerator;
        }

        public IEnumerable<IJobViewModelTreeNode> GetChildJobViewModels(IProcessModelResourceJob job)
        {
            // The cube check is shown only when its result is LiveNotCompatible; any other result
            // hides it.
            if (job.CheckCubeNeedsRepublishingJob.Result == JobResult.LiveNotCompatible)
            {
                yield return new CheckCubeStatusJobViewModel(job.CheckCubeNeedsRepublishingJob, _timeFormatter);
            }

            // The license check here and the cleanup at the end are added unconditionally.
            yield return new CheckDataSourceLicenseJobViewModel(job.CheckDataSourceLicenseJob, _timeFormatter);

            // The null-conditional covers a missing validating wrapper. When the wrapper exists,
            // its PublishAndProcessJob must be present, because the next checks dereference it
            // directly.
            if (job.ValidatingPublishAndProcessJob?.ValidationJob != null)
                yield return CreateValidationJobViewModel(job.ValidatingPublishAndProcessJob.ValidationJob);

            if (job.ValidatingPublishAndProcessJob?.PublishAndProcessJob.PublishJob != null)
                yield return new PublishJobViewModel(job.ValidatingPublishAndProcessJob.PublishAndProcessJob.PublishJob, _timeFormatter, _processScriptJobViewModelFactory);

            var processJob = job.ValidatingPublishAndProcessJob?.PublishAndProcessJob.ProcessJob;
            if (processJob != null)
            {
                // The warehouse node needs the bootstrapping job. The relationship cleanup, inner
                // warehouse and relationship materialization jobs are passed as optional values
                // through MaybeEx.Maybe.
                if (processJob.BootstrappingProcessWarehouseJob != null)
                    yield return new ProcessWarehouseJobViewModel(
                        processJob.BootstrappingProcessWarehouseJob,
                        MaybeEx.Maybe(processJob.CleanWarehouseRelationshipsJob),
                        MaybeEx.Maybe(processJob.BootstrappingProcessWarehouseJob.ProcessWarehouseJob),
                        MaybeEx.Maybe(processJob.MaterializePipelineRelationshipsJob),
                        _timeFormatter,
                        _processScriptJobViewModelFactory);

                // The cube node needs a cube job, and the reporting calculation sync job is passed
                // along as an optional value.
                if (processJob.CubeJob != null)
                    yield return new ProcessCubeJobViewModel(processJob.CubeJob, MaybeEx.Maybe(processJob.SyncReportingCalculationsJob), _timeFormatter, _helpUrlGenerator);

                foreach (var tableauChild in TableauChildren(processJob))
                    yield return tableauChild;
            }

            // Only the process-and-publish variant carries an update job. The plain process
            // variant maps to null, so no node is added for it.
            var updatePublished = job.Match<UpdatePublishedModelJob>(
                process => null,
                processAndPublish => processAndPublish.UpdatePublishedModelJob);

            if (updatePublished != null)
                yield return new UpdatePublishedModelJobViewModel(updatePublished, _timeFormatter);

            yield return new PostProcessCleanupJobViewModel(job.PostProcessCleanupJob, _timeFormatter);
        }

        private IEnumerable<IJobViewModelTreeNode> TableauChildren(IProcessJob processJob)
        {
            // Select maps each optional Tableau job to its view model. Values() then reads the
            // list in order, so deploy comes before refresh.
            var candidates = new List<Maybe<IJobViewModelTreeNode>>
                             {
                                 processJob.DeployToTableauJob.Select<IJobViewModelTreeNode>(tableauJob => new DeployToTableauJobViewModel(tableauJob, _timeFormatter)),
                                 processJob.RefreshTableauJob.Select<IJobViewModelTreeNode>(tableauJob => new RefreshTableauJobViewModel(tableauJob, _timeFormatter))
                             };

            return candidates.Values();
        }

        private ValidateModelJobViewModel CreateValidationJobViewModel(IValidationJob<IModelRuleSet> validationJob)
        {
            // Each validation node gets its own new ValidationMessageProvider.
            return new ValidateModelJobViewModel(validationJob, _timeFormatter, new ValidationMessageProvider());
        }
    }
}
