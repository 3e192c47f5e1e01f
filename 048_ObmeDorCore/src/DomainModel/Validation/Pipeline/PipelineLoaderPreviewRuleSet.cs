/*
 * Supplies the loader part of a pipeline's preview validation. The constructor forwards the model,
 * the connection provider, the dependency providers and the data source, warehouse usage, pipeline
 * preview and process script rule sets to PipelineLoaderPreviewRuleSetBase. This class itself
 * contributes only LoaderRules, which it builds from the loader rule set.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Loader;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.ProcessScript;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
	internal class PipelineLoaderPreviewRuleSet : PipelineLoaderPreviewRuleSetBase, IPipelineLoaderPreviewRuleSet
	{
		private readonly IPipeline _pipeline;
		private IModelConnectionProvider _modelConnectionProvider;
		private readonly LoaderRuleSet _loaderRuleSet;
		private IPipelineParametersProvider _pipelineParametersProvider;

		public PipelineLoaderPreviewRuleSet(IReadOnlyModel model, IPipeline pipeline, IModelConnectionProvider modelConnectionProvider, IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider warehouseDataOperationsDependenciesProvider, IValidDataSourceDependenciesRetriever validDataSourceDependenciesRetriever, IPipelinePreviewRuleSet pipelinePreviewRuleSet, IWarehouseUsageRuleSet warehouseUsageRuleSet, IDataSourceRuleSet dataSourceRuleSet, ProcessScriptRuleSet processScriptRuleSet, LoaderRuleSet loaderRuleSet, IPipelineParametersProvider pipelineParametersProvider)
			: base(model, pipeline, modelConnectionProvider, warehouseDataOperationsDependenciesProvider, validDataSourceDependenciesRetriever, pipelinePreviewRuleSet, warehouseUsageRuleSet, dataSourceRuleSet, processScriptRuleSet)
		{
			_pipeline = pipeline;
			_modelConnectionProvider = modelConnectionProvider;
			_loaderRuleSet = loaderRuleSet;
			_pipelineParametersProvider = pipelineParametersProvider;
		}

		/// <summary>
		/// Builds the loader rules from the base's validation context, the pipeline's loader, the
		/// model connection provider and a new ParameterResolver over this pipeline's parameters.
		/// Because the property is expression-bodied, the parameters are fetched and a resolver is
		/// created on every read.
		/// </summary>
		protected override IEnumerable<IValidationRule> LoaderRules => _loaderRuleSet.GetRules(ValidationContext, _pipeline.Loader, new ParameterResolver(_pipelineParametersProvider.ParametersFor(_pipeline)), _modelConnectionProvider);
	}
}
