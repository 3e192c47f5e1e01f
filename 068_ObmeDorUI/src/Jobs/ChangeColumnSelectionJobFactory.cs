/*
 * Builds the job that applies a set of column selection changes to a pipeline. The factory holds
 * its collaborators from construction and, on each request, creates two sub-jobs up front: a
 * validation job run against the warehouse usage rules, and a column selection update job for the
 * given pipeline and changes. The remaining factories and services are handed to the resulting job
 * uncreated, so the job itself decides whether it needs the date, lookup and analytics jobs.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Jobs
{
	public class ChangeColumnSelectionJobFactory
	{
		private readonly ValidationJobFactory _validationJobFactory;
		private readonly IWarehouseUsageRuleSet _warehouseUsageRuleSet;
		private readonly IValidatingRelationshipDetectionJobFactory _relationshipDetectionJobFactory;
		private readonly IDataSourceModelUpdater _dataSourceModelUpdater;
		private readonly UpdateColumnSelectionJobFactory _updateColumnSelectionJobFactory;
		/// <summary>
		/// These three factories are assigned only in the constructor and then passed on by
		/// reference in every created job.
		/// </summary>
		private AddTruncatedDateColumnsForNewSelectedColumnsJobFactory _addTruncatedDateColumnsJobFactory;
		private ImportSourceLookupsForNewSelectedColumnsJobFactory _importSourceLookupsJobFactory;
		private PopulateAnalyticsForNewSelectedColumnsJobFactory _populateAnalyticsJobFactory;

		public ChangeColumnSelectionJobFactory(ValidationJobFactory validationJobFactory, IWarehouseUsageRuleSet warehouseUsageRuleSet,
											   IValidatingRelationshipDetectionJobFactory relationshipDetectionJobFactory,
											   IDataSourceModelUpdater dataSourceModelUpdater, UpdateColumnSelectionJobFactory updateColumnSelectionJobFactory,
											   AddTruncatedDateColumnsForNewSelectedColumnsJobFactory addTruncatedDateColumnsJobFactory,
											   ImportSourceLookupsForNewSelectedColumnsJobFactory importSourceLookupsJobFactory,
											   PopulateAnalyticsForNewSelectedColumnsJobFactory populateAnalyticsJobFactory)
		{
			_validationJobFactory = validationJobFactory;
			_warehouseUsageRuleSet = warehouseUsageRuleSet;
			_relationshipDetectionJobFactory = relationshipDetectionJobFactory;
			_dataSourceModelUpdater = dataSourceModelUpdater;
			_updateColumnSelectionJobFactory = updateColumnSelectionJobFactory;
			_addTruncatedDateColumnsJobFactory = addTruncatedDateColumnsJobFactory;
			_importSourceLookupsJobFactory = importSourceLookupsJobFactory;
			_populateAnalyticsJobFactory = populateAnalyticsJobFactory;
		}

		/// <summary>
		/// Each call builds a fresh validation job and a fresh update job bound to this pipeline
		/// and these changes. Two calls with the same arguments therefore give independent jobs
		/// that share only the injected factories and services.
		/// </summary>
		public IChangeColumnSelectionJob CreateJob(IPipeline<ILoaderWithColumnSelection> pipeline, IColumnSelectionChanges columnSelectionChanges) =>
			new ChangeColumnSelectionJob(_validationJobFactory.CreateValidationJob(_warehouseUsageRuleSet), columnSelectionChanges, pipeline,
										 _relationshipDetectionJobFactory, _dataSourceModelUpdater,
										 _updateColumnSelectionJobFactory.CreateJob(pipeline, columnSelectionChanges),
										 _addTruncatedDateColumnsJobFactory, _importSourceLookupsJobFactory, _populateAnalyticsJobFactory);
	}
}
