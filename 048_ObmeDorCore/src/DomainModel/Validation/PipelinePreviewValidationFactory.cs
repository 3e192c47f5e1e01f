/*
 * Builds the rule sets and validation jobs checked before previewing part of a pipeline: the
 * loader output, one source table of a loader, a SQL step, or a calculation step. It receives
 * every collaborator those rule sets need once, through the constructor, and passes each new rule
 * set the model, the pipeline being previewed and the subset of collaborators it uses. The two
 * loader previews return their rule set directly. The two step previews wrap theirs in a job from
 * ValidationJobFactory. Fields are only assigned in the constructor, so one instance can serve
 * many preview requests without carrying state between them.
 */
using System;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.ProcessScript;
using ObmeDor.Core.DomainModel.Validation.Loader;
using ObmeDor.Core.DomainModel.Validation.Transform;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Common.Schema;


namespace ObmeDor.Core.DomainModel.Validation
{
    internal class PipelinePreviewValidationFactory : IPipelinePreviewValidationFactory
    {
        /// <summary>
        /// Each field is set once in the constructor and afterwards only read and handed on to the
        /// rule sets this factory creates.
        /// </summary>
        private IReadOnlyModel _model;
        private IModelConnectionProvider _modelConnectionProvider;
        private IWarehouseOperationNodeFactory _warehouseOperationNodeFactory;
        private IWarehouseOperationWithDependenciesFactory _warehouseOperationWithDependenciesFactory;
        private IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider _warehouseDataOperationsDependenciesProvider;
        private IPipelinePreviewDependenciesProvider _pipelinePreviewDependenciesProvider;
        private IValidDataSourceDependenciesRetriever _validDataSourceDependenciesRetriever;
        private IDataSourceRuleSet _dataSourceRuleSet;
        private IPipelinePreviewRuleSet _pipelinePreviewRuleSet;
        private IWarehouseUsageRuleSet _warehouseUsageRuleSet;
        private ProcessScriptRuleSet _processScriptRuleSet;
        private TransformRulesProvider _transformRulesProvider;
        private LoaderSourceTablePreviewRuleSet _loaderSourceTablePreviewRuleSet;
        private LoaderRuleSet _loaderRuleSet;
        private PreviewDependenciesRuleSet _previewDependenciesRuleSet;
        private IStepTransforms _stepTransforms;
        private ICommonOutputStepTemplateReferenceHydrater _commonOutputStepTemplateReferenceHydrater;
        private IPipelineReferenceFactory _pipelineReferenceFactory;
        private IPipelineParametersProvider _pipelineParametersProvider;
        private ValidationJobFactory _validationJobFactory;

        /// <summary>
        /// Arguments are stored without null checks; a null is passed on as-is to whichever rule
        /// sets take that dependency.
        /// </summary>
        public PipelinePreviewValidationFactory
        (IReadOnlyModel model,
            IModelConnectionProvider modelConnectionProvider,
            IWarehouseOperationNodeFactory warehouseOperationNodeFactory,
            IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory,
            IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider
                warehouseDataOperationsDependenciesProvider,
            IPipelinePreviewDependenciesProvider pipelinePreviewDependenciesProvider,
            IValidDataSourceDependenciesRetriever validDataSourceDependenciesRetriever,
            IDataSourceRuleSet dataSourceRuleSet,
            IPipelinePreviewRuleSet pipelinePreviewRuleSet,
            IWarehouseUsageRuleSet warehouseUsageRuleSet,
            ProcessScriptRuleSet processScriptRuleSet,
            TransformRulesProvider transformRulesProvider,
            LoaderSourceTablePreviewRuleSet loaderSourceTablePreviewRuleSet,
            LoaderRuleSet loaderRuleSet,
            PreviewDependenciesRuleSet previewDependenciesRuleSet,
            IStepTransforms stepTransforms,
            ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IPipelineParametersProvider pipelineParametersProvider,
            ValidationJobFactory validationJobFactory)
        {
            _model = model;
            _modelConnectionProvider = modelConnectionProvider;
            _warehouseOperationNodeFactory = warehouseOperationNodeFactory;
            _warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
            _warehouseDataOperationsDependenciesProvider = warehouseDataOperationsDependenciesProvider;
            _pipelinePreviewDependenciesProvider = pipelinePreviewDependenciesProvider;
            _validDataSourceDependenciesRetriever = validDataSourceDependenciesRetriever;
            _dataSourceRuleSet = dataSourceRuleSet;
            _pipelinePreviewRuleSet = pipelinePreviewRuleSet;
            _warehouseUsageRuleSet = warehouseUsageRuleSet;
            _processScriptRuleSet = processScriptRuleSet;
            _transformRulesProvider = transformRulesProvider;
            _loaderSourceTablePreviewRuleSet = loaderSourceTablePreviewRuleSet;
            _loaderRuleSet = loaderRuleSet;
            _previewDependenciesRuleSet = previewDependenciesRuleSet;
            _stepTransforms = stepTransforms;
            _commonOutputStepTemplateReferenceHydrater = commonOutputStepTemplateReferenceHydrater;
            _pipelineReferenceFactory = pipelineReferenceFactory;
            _pipelineParametersProvider = pipelineParametersProvider;
            _validationJobFactory = validationJobFactory;
        }

        /// <summary>
        /// Creates a new rule set per call for previewing a pipeline's loader. It combines pipeline
        /// preview, warehouse usage, data source, process script and loader rules with the
        /// warehouse data operation dependencies and pipeline parameters. Unlike the step previews,
        /// it does not get the step transforms, the template reference hydrater or the preview
        /// dependency providers.
        /// </summary>
        public IPipelineLoaderPreviewRuleSet CreateRuleSetForLoaderPreview(IPipeline pipeline)
        {
            return new PipelineLoaderPreviewRuleSet(_model, pipeline, _modelConnectionProvider, _warehouseDataOperationsDependenciesProvider, _validDataSourceDependenciesRetriever, _pipelinePreviewRuleSet, _warehouseUsageRuleSet, _dataSourceRuleSet, _processScriptRuleSet, _loaderRuleSet, _pipelineParametersProvider);
        }

        /// <summary>
        /// Narrows the preview to a single table of one data source, identified by the data source
        /// reference and virtual table id.
        /// </summary>
        public IPipelineLoaderSourceTablePreviewRuleSet CreateRuleSetForLoaderSpecificTablePreview(
            IPipeline pipeline, IDataSourceReference dataSource, VirtualTableId tableId)
        {
            // Wrapping the pipeline as Pipeline<IFromDataSourceTableLoader> hands the rule set a
            // view typed by that loader kind, rather than the untyped pipeline.
            return new PipelineLoaderSourceTablePreviewRuleSet(_model,
                new Pipeline<IFromDataSourceTableLoader>(pipeline),
                dataSource, tableId, _modelConnectionProvider, _dataSourceRuleSet, _warehouseUsageRuleSet, _loaderSourceTablePreviewRuleSet, _pipelineParametersProvider);
        }

        /// <summary>
        /// Resolves the step through the pipeline's indexer by id, then builds a SQL step rule set
        /// from the same collaborators the calculation preview uses.
        /// </summary>
        public IValidationJob<ITransformPreviewRuleSet> CreateValidationJobForSqlStepPreview(IPipeline pipeline, Guid stepId)
        {
            var ruleSet = new SqlStepPreviewRuleSet(_model, pipeline, pipeline[stepId], _warehouseUsageRuleSet, _pipelinePreviewRuleSet, _previewDependenciesRuleSet, _transformRulesProvider, _warehouseOperationNodeFactory, _warehouseOperationWithDependenciesFactory, _pipelinePreviewDependenciesProvider, _stepTransforms, _commonOutputStepTemplateReferenceHydrater, _pipelineReferenceFactory, _pipelineParametersProvider);
            // Callers get the job rather than the bare rule set, so validation runs through
            // whatever the job factory wraps around it.
            return _validationJobFactory.CreateValidationJob(ruleSet);
        }

        /// <summary>
        /// Takes exactly the same arguments, in the same order, as the SQL step preview and differs
        /// only in the rule set type created, so a dependency added to one usually belongs in both.
        /// </summary>
        public IValidationJob<ITransformPreviewRuleSet> CreateValidationJobForStepCalculationPreview(IPipeline pipeline, Guid stepId)
        {
            var ruleSet = new CalculationTransformPreviewRuleSet(_model, pipeline, pipeline[stepId], _warehouseUsageRuleSet, _pipelinePreviewRuleSet, _previewDependenciesRuleSet, _transformRulesProvider, _warehouseOperationNodeFactory, _warehouseOperationWithDependenciesFactory, _pipelinePreviewDependenciesProvider, _stepTransforms, _commonOutputStepTemplateReferenceHydrater, _pipelineReferenceFactory, _pipelineParametersProvider);
            return _validationJobFactory.CreateValidationJob(ruleSet);
        }
    }
}
