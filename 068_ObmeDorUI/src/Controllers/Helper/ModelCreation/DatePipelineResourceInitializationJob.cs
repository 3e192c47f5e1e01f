/*
 * Makes sure the model has date pipelines, with their date settings in a known state. It runs as a
 * job inside a thread web context. It asks the provider for the model's date pipelines. If there
 * are none, it creates, configures and saves a new pipeline. Otherwise it resets each existing
 * pipeline's date settings to the defaults and saves it. Because ErrorBehavior is Fail, an
 * exception on either path counts as a failure of this job.
 */
using Serilog;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class DatePipelineResourceInitializationJob : Job, IDatePipelineResourceInitializationJob
    {
        /// <summary>
        /// The model receives a newly created pipeline, and the provider also searches it for
        /// existing date pipelines.
        /// </summary>
        private readonly IModel model;
        private readonly IRepository repository;
        private readonly IDatePipelineFactory datePipelineFactory;
        private readonly IDatePipelineConfigurator configurator;
        private readonly IDatePipelinesProvider datePipelinesProvider;
        private readonly IThreadWebContext context;

        public DatePipelineResourceInitializationJob(IModel model,
                                                     IRepository repository,
                                                     IDatePipelineFactory datePipelineFactory,
                                                     IDatePipelineConfigurator configurator,
                                                     IDatePipelinesProvider datePipelinesProvider,
                                                     IThreadWebContext context)
        {
            this.model = model;
            this.repository = repository;
            this.datePipelineFactory = datePipelineFactory;
            this.configurator = configurator;
            this.datePipelinesProvider = datePipelinesProvider;
            this.context = context;
        }
        
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
        protected override void PerformAction(ILogger logger, System.Threading.CancellationToken cancellationToken)
        {

            // Every provider, factory and repository call runs inside the scope returned by
            // Context(). The using block disposes that scope on the early return as well.
            using (context.Context())
            {
                // ToArray reads the provider's sequence once, so the Any check and the reset loop
                // both see the same pipelines.
                var datePipelines = datePipelinesProvider.GetDatePipelines(model).ToArray();
                if (!datePipelines.Any())
                {
                    // When there are no pipelines, a fresh one is created and the method returns
                    // without a reset. The new pipeline already starts from newly built
                    // DateSettings.
                    CreateNewDatePipelineResource();
                    return;
                }
                ResetFirstAndLastDates(datePipelines);
            }
        }

        private void CreateNewDatePipelineResource()
        {
            // The pipeline is named "Date". Its settings come from the model's semantic layer
            // type.
            var datePipeline = datePipelineFactory.CreatePipeline(new LocalizableString("Date"), new DateSettings(model.SemanticLayerType));
            // The pipeline is attached to the model, then configured, then persisted. Because of
            // this order, the saved state includes what the configurator set.
            model.AddPipeline(datePipeline);
            configurator.ConfigurePipeline(datePipeline);
            repository.SaveOrCreate(datePipeline);
        }

        private void ResetFirstAndLastDates(IEnumerable<IPipeline<IFromDateSettingsLoader>> datePipelines)
        {
            foreach (var p in datePipelines)
            {
                // Each change here reaches storage only through the SaveOrCreate call for this
                // pipeline, which follows the edits.
                var ds = p.Loader.DateSettings;
                ds.FirstDay = DateSettings.DefaultFirstDay;
                ds.LastDay = DateSettings.DefaultLastDay;
                ds.LastDayIsRelative = DateSettings.DefaultLastDayIsRelative;
                // The date format is a fixed literal, not one of the DateSettings defaults used
                // above.
                ds.DateFormatString = "dd MMM yyyy";
                repository.SaveOrCreate(p);
            }
        }
    }
}
