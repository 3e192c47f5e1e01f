/*
 * Yields the preview validation rules for a pipeline that loads from one data source table, as a
 * single lazy sequence. Warehouse usage rules come first, then the pipeline database name rule.
 * After that come the source table and data source rules when the data source reference is valid,
 * or a single data-source-exists rule when it isn't. Nothing is built until Rules is enumerated,
 * and each enumeration builds the rules again.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.DomainModel.Validation.Loader;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
	internal class PipelineLoaderSourceTablePreviewRuleSet : IPipelineLoaderSourceTablePreviewRuleSet
	{
		private readonly IReadOnlyModel _model;
		private readonly IPipeline<IFromDataSourceTableLoader> _pipeline;
		private readonly IDataSourceReference _dataSource;
		private readonly VirtualTableId _tableId;
		private readonly IModelConnectionProvider _modelConnectionProvider;
		private readonly IDataSourceRuleSet _dataSourceRuleSet;
		private readonly IWarehouseUsageRuleSet _warehouseUsageRuleSet;
		private readonly LoaderSourceTablePreviewRuleSet _loaderSourceTablePreviewRuleSet;
		private IPipelineParametersProvider _pipelineParametersProvider;

		public PipelineLoaderSourceTablePreviewRuleSet(IReadOnlyModel model, IPipeline<IFromDataSourceTableLoader> pipeline, IDataSourceReference dataSource, VirtualTableId tableId, IModelConnectionProvider modelConnectionProvider, IDataSourceRuleSet dataSourceRuleSet, IWarehouseUsageRuleSet warehouseUsageRuleSet, LoaderSourceTablePreviewRuleSet loaderSourceTablePreviewRuleSet, IPipelineParametersProvider pipelineParametersProvider)
		{
			_model = model;
			_pipeline = pipeline;
			_dataSource = dataSource;
			_tableId = tableId;
			_modelConnectionProvider = modelConnectionProvider;
			_dataSourceRuleSet = dataSourceRuleSet;
			_warehouseUsageRuleSet = warehouseUsageRuleSet;
			_loaderSourceTablePreviewRuleSet = loaderSourceTablePreviewRuleSet;
			_pipelineParametersProvider = pipelineParametersProvider;
		}

		public IEnumerable<IValidationRule> Rules
		{
			get
			{
				foreach (var warehouseRule in WarehouseRules)
				{
					yield return warehouseRule;
				}

				// Two contexts are used. The model-only context goes to the data source rules and
				// the existence rule, while the copy with the pipeline set goes to the database
				// name rule and the source table rules.
				var validationContext = new ValidationContext { Model = _model };
				var pipelineValidationContext = validationContext with { Pipeline = _pipeline };

				yield return new PipelineDatabaseNameValidationRule(pipelineValidationContext, _modelConnectionProvider);

				// The source table and data source rules both need a resolvable data source. An
				// invalid reference therefore skips both and yields only the existence rule.
				if (_dataSource.IsValid)
				{
					foreach (var sourceTableRule in SourceTableRules(pipelineValidationContext))
					{
						yield return sourceTableRule;
					}

					// CancellationToken.None is passed, so the data source rules cannot be
					// cancelled through this call.
					foreach (var dataSourceRule in _dataSourceRuleSet.GetRules(validationContext, _dataSource.Resolve(), System.Threading.CancellationToken.None))
					{
						yield return dataSourceRule;
					}
				}
				else
				{
					yield return new DataSourceExistsValidationRule(validationContext, _dataSource);
				}
			}
		}

		private IEnumerable<IValidationRule> WarehouseRules => _warehouseUsageRuleSet.Rules;

		private IEnumerable<IValidationRule> SourceTableRules(ValidationContext pipelineValidationContext)
		{
			// The table rules receive the loader, the data source reference, the table id and a
			// new ParameterResolver built from the pipeline's parameters at the time of the call.
			return _loaderSourceTablePreviewRuleSet.GetRules(pipelineValidationContext, _pipeline.Loader, _dataSource, _tableId, new ParameterResolver(_pipelineParametersProvider.ParametersFor(_pipeline)));
		}
	}
}
