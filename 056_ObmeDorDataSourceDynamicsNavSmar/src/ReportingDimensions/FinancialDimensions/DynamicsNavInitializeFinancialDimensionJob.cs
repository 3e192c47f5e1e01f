/*
 * Builds the pipeline for one NAV financial dimension as a job. PerformAction asks the dimension
 * pipeline factory for a pipeline from the dimension and data source and stores it in
 * DimensionPipeline. That property stays null until the job has run. The id and name are read
 * straight from the dimension.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

internal class DynamicsNavInitializeFinancialDimensionJob : Job, IInitializeDimensionJob
{
	private IReadOnlyModel _model;

	private IDynamicsNavDimension _dimension;

	private IConfiguredDataSource _dataSource;

	private IDynamicsNavFinancialDimensionPipelineFactory _dimensionPipelineFactory;

	private IPipelineReferenceStateFactory _pipelineReferenceStateFactory;

	/// <summary>
	/// The dimension's Code is exposed unchanged as the encoded id.
	/// </summary>
	public string EncodedDimensionId => _dimension.Code;

	public string DimensionName => _dimension.Name;

	/// <summary>
	/// Null until PerformAction has run, so it should be read only after the job completes.
	/// </summary>
	public IPipeline DimensionPipeline { get; private set; }

	public DynamicsNavInitializeFinancialDimensionJob(IReadOnlyModel model, IDynamicsNavDimension dimension, IConfiguredDataSource dataSource, IDynamicsNavFinancialDimensionPipelineFactory dimensionPipelineFactory, IPipelineReferenceStateFactory pipelineReferenceStateFactory)
	{
		_model         = model;
		_dimension     = dimension;
		_dataSource    = dataSource;
		_dimensionPipelineFactory  = dimensionPipelineFactory;
		_pipelineReferenceStateFactory  = pipelineReferenceStateFactory;
	}

	/// <summary>
	/// Each run replaces DimensionPipeline with a newly created pipeline.
	/// </summary>
	protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
	{
		DimensionPipeline = _dimensionPipelineFactory.Create(_dimension, _dataSource);
	}

	/// <summary>
	/// Errors raised while building the pipeline are handled with JobErrorBehavior.Fail.
	/// </summary>
	public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
}
