/*
 * Gives the simple model view its date pipeline as a domain object. RunForDatePipeline hydrates
 * the stored pipeline data using the injected reference factories and hydraters. It wraps the
 * result in a pipeline typed by the from-date-settings loader, passes it to the caller's delegate,
 * and returns the delegate's result. A new pipeline object is built on every call. Callers should
 * check HasDatePipeline first, because without a date pipeline in the view state the call throws
 * InvalidOperationException.
 */
using System;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Resources
{
    public class SimpleModelDatePipelineContext : ISimpleModelDatePipelineContext
    {
        private readonly IModelResourceViewState viewState;
        private readonly IPipelineHydrater pipelineHydrater;
        private readonly IPipelineReferenceFactory pipelineReferenceFactory;
        private readonly IDataSourceReferenceFactory dataSourceReferenceFactory;
        private readonly IMutableProcessScriptReferenceFactory processScriptReferenceFactory;
        private readonly ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater;
        private readonly IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider;

        public SimpleModelDatePipelineContext(IModelResourceViewState viewState,
                                              IPipelineHydrater pipelineHydrater,
                                              IPipelineReferenceFactory pipelineReferenceFactory,
                                              IDataSourceReferenceFactory dataSourceReferenceFactory,
                                              IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
                                              ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater, 
                                              IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            this.viewState = viewState;
            this.pipelineHydrater = pipelineHydrater;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
            this.dataSourceReferenceFactory = dataSourceReferenceFactory;
            this.processScriptReferenceFactory = processScriptReferenceFactory;
            this.templateReferenceHydrater = templateReferenceHydrater;
            this.optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
        }

        /// <summary>
        /// Mirrors the null check that RunForDatePipeline enforces by throwing.
        /// </summary>
        public bool HasDatePipeline => viewState.DatePipelineResource != null;

        public T RunForDatePipeline<T>(Func<IPipeline<IFromDateSettingsLoader>, T> work)
        {
            var res = viewState.DatePipelineResource ?? throw new InvalidOperationException("The model does not have a date pipeline available in the simple model view.");
            // Every reference factory and hydrater is passed to Hydrate, so references inside the
            // pipeline data resolve to domain objects.
            var pipeline = new Pipeline<IFromDateSettingsLoader>(pipelineHydrater.Hydrate(res.Data,
                                                                                          pipelineReferenceFactory,
                                                                                          dataSourceReferenceFactory,
                                                                                          processScriptReferenceFactory,
                                                                                          templateReferenceHydrater,
                                                                                          optimizeForWarehouseReportingProvider));
            return work(pipeline);
        }

        public void RunForDatePipeline(Action<IPipeline<IFromDateSettingsLoader>> work)
        {
#pragma warning disable CA1806
            RunForDatePipeline(scope =>
            {
                work(scope);
                return true;
            });
#pragma warning restore CA1806
        }
    }
}
