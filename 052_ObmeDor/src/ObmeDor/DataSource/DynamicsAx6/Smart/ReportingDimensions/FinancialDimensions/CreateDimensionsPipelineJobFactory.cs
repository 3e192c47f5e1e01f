/*
 * Builds the pipeline jobs that create the financial dimension pipelines for one configured data
 * source. Each method returns a new job for the data source it is given, so one factory instance
 * can serve many data sources. The collaborators taken in the constructor are only stored and
 * handed on; this class calls none of them itself. The value group combination job receives every
 * collaborator, while the financial tag job is built entirely by a separate injected factory.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions.FinancialDimensions
{
	public class CreateDimensionsPipelineJobFactory : ICreateDimensionsPipelineJobFactory
	{
		readonly IModel _model;
		readonly IPipelineColumnSearch _pipelineColumnSearch;
		readonly IAggregateStepHydrater _stepHydrater;
		readonly IPipelineReferenceFactory _pipelineReferenceFactory;
		readonly ISetAggregateStepTemplateUpdater _setAggregateStepTemplateUpdater;
		readonly IOldPipelineFactory _pipelineFactory;
		readonly IStepAdder _stepAdder;
		readonly ICreateDimensionFinancialTagPipelineJobFactory _createDimensionFinancialTagPipelineJobFactory;

		public CreateDimensionsPipelineJobFactory(IModel model, IPipelineColumnSearch pipelineColumnSearch, IAggregateStepHydrater stepHydrater, IPipelineReferenceFactory pipelineReferenceFactory, ISetAggregateStepTemplateUpdater setAggregateStepTemplateUpdater, IOldPipelineFactory pipelineFactory, IStepAdder stepAdder, ICreateDimensionFinancialTagPipelineJobFactory createDimensionFinancialTagPipelineJobFactory)
		{
			_model = model;
			_pipelineColumnSearch = pipelineColumnSearch;
			_stepHydrater = stepHydrater;
			_pipelineReferenceFactory = pipelineReferenceFactory;
			_setAggregateStepTemplateUpdater = setAggregateStepTemplateUpdater;
			_pipelineFactory = pipelineFactory;
			_stepAdder = stepAdder;
			_createDimensionFinancialTagPipelineJobFactory = createDimensionFinancialTagPipelineJobFactory;
		}

		/// <summary>
		/// Returns a new job on each call. This is the only job here that also receives the column
		/// search, step hydrater, pipeline reference factory and aggregate step template updater.
		/// </summary>
		public ICreatePipelineJob CreateDimensionAttributeValueGroupCombinationPipelineJob(IConfiguredDataSource dataSource)
		{
			return new CreateDimensionAttributeValueGroupCombinationPipelineJob(_model, dataSource, _pipelineFactory, _pipelineColumnSearch, _stepHydrater, _pipelineReferenceFactory, _setAggregateStepTemplateUpdater, _stepAdder);
		}

		/// <summary>
		/// Needs only the model, the data source, the pipeline factory and the step adder, so the
		/// remaining stored collaborators are not passed to it.
		/// </summary>
		public ICreatePipelineJob CreateDimensionAttributeValueSetItemPipelineJob(IConfiguredDataSource dataSource)
		{
			return new CreateDimensionAttributeValueSetItemPipelineJob(_model, dataSource, _pipelineFactory, _stepAdder);
		}

		/// <summary>
		/// Delegates the whole construction to the injected tag job factory, which receives only
		/// the data source.
		/// </summary>
		public ICreatePipelineJob CreateDimensionFinancialTagPipelineJob(IConfiguredDataSource dataSource)
		{
			return _createDimensionFinancialTagPipelineJobFactory.CreatePipelineJob(dataSource);
		}
	}
}
