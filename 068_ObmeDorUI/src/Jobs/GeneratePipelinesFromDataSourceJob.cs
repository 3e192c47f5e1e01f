/*
 * Runs the steps of creating pipelines from a data source as one composite job. The steps are:
 * validate the data source, test its connection, save it, add pipelines, process the added
 * pipelines, populate their analytics and save modified pipelines. The first four child jobs
 * arrive ready-made through the constructor. The last three are built in CreateChildren, because
 * they depend on AddPipelinesJob and on a pipeline-state snapshot taken at that point.
 * BootstrappedChildren yields all seven in that fixed order.
 */
using Serilog;
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Jobs;
using ObmeDor.UICore;

namespace ObmeDor.UI.Jobs;

internal sealed class GeneratePipelinesFromDataSourceJob : BootstrappingJob, IGeneratePipelinesFromDataSourceJob, IJob, IDisposable
{
	private readonly IProcessAddedPipelinesJobFactory processAddedPipelinesJobFactory;
	private readonly IPopulateAnalyticsJobFactory populateAnalyticsJobFactory;
	private readonly ISavePipelinesJobFactory savePipelinesJobFactory;
	private readonly IChangeDetectingModifiedPipelinesProvider changeDetectingModifiedPipelinesProvider;

	public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

	public IValidationJob<IDataSourceWithDependenciesRuleSet> ValidateDataSourceJob { get; }

	public ISaveDataSourceResourceJob SaveDataSourceResourceJob { get; }

	public IAddPipelinesJob AddPipelinesJob { get; }

	/// <summary>
	/// This property and the two below it stay null until CreateChildren assigns them, and the
	/// private setters mean only this class fills them.
	/// </summary>
	public IProcessAddedPipelinesJob ProcessAddedPipelinesJob { get; private set; }

	public IPopulateAnalyticsJob PopulateAnalyticsJob { get; private set; }

	public ISavePipelinesJob SavePipelinesJob { get; private set; }

	public ITestDataSourceConnectionJob TestDataSourceConnectionJob { get; }

	public GeneratePipelinesFromDataSourceJob(IValidationJob<IDataSourceWithDependenciesRuleSet> validateDataSourceResourceJob, ITestDataSourceConnectionJob testDataSourceConnectionJob, ISaveDataSourceResourceJob saveDataSourceResourceJob, IAddPipelinesJob addPipelinesJob, IProcessAddedPipelinesJobFactory processAddedPipelinesJobFactory, IPopulateAnalyticsJobFactory populateAnalyticsJobFactory, ISavePipelinesJobFactory savePipelinesJobFactory, IChangeDetectingModifiedPipelinesProvider changeDetectingModifiedPipelinesProvider)
	{
		this.processAddedPipelinesJobFactory = processAddedPipelinesJobFactory;
		this.populateAnalyticsJobFactory = populateAnalyticsJobFactory;
		this.savePipelinesJobFactory = savePipelinesJobFactory;
		this.changeDetectingModifiedPipelinesProvider = changeDetectingModifiedPipelinesProvider;
		ValidateDataSourceJob = validateDataSourceResourceJob;
		SaveDataSourceResourceJob = saveDataSourceResourceJob;
		AddPipelinesJob = addPipelinesJob;
		TestDataSourceConnectionJob = testDataSourceConnectionJob;
	}

	protected override void CreateChildren(ILogger logger)
	{
		// The snapshot is taken before the child jobs are built, so the save job built from this
		// same provider works from the pipeline state as it stood at this point.
		changeDetectingModifiedPipelinesProvider.SnapshotOriginalState();
		// AddPipelinesJob is handed to both factories as their IAddedPipelinesProvider, so
		// processing and analytics operate on the pipelines that job adds.
		ProcessAddedPipelinesJob = processAddedPipelinesJobFactory.CreateJob(AddPipelinesJob);
		PopulateAnalyticsJob = populateAnalyticsJobFactory.CreateJob(AddPipelinesJob);
		// The save job draws its pipelines from the change-detecting provider, not from the added
		// pipelines directly.
		SavePipelinesJob = savePipelinesJobFactory.CreateJob(changeDetectingModifiedPipelinesProvider);
	}

	/// <summary>
	/// Order matters: processing and analytics read what AddPipelinesJob added, so they must follow
	/// it, and saving comes last, after the pipelines have been configured.
	/// </summary>
	protected override IEnumerable<IJob> BootstrappedChildren
	{
		get
		{
			yield return ValidateDataSourceJob;
			yield return TestDataSourceConnectionJob;
			yield return SaveDataSourceResourceJob;
			yield return AddPipelinesJob;
			yield return ProcessAddedPipelinesJob;
			yield return PopulateAnalyticsJob;
			yield return SavePipelinesJob;
		}
	}

	/// <summary>
	/// Only AddPipelinesJob is disposed here; none of the other children are disposed by this
	/// method.
	/// </summary>
	public void Dispose()
	{
		AddPipelinesJob.Dispose();
	}
}
