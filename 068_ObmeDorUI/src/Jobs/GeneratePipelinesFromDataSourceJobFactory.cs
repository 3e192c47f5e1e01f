/*
 * Assembles a GeneratePipelinesFromDataSourceJob from injected parts. Three parts arrive as
 * ready-made job instances and are reused by every job this factory creates. The add-pipelines
 * job, by contrast, is built fresh on each call from the given data source and options. The
 * remaining factories and the change-detecting provider are forwarded unbuilt, for the created job
 * to use.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Jobs
{
	// ReSharper disable once UnusedType.Global
	internal class GeneratePipelinesFromDataSourceJobFactory : IGeneratePipelinesFromDataSourceJobFactory
	{
		/// <summary>
		/// These are single job instances shared by all created jobs, unlike the add-pipelines job,
		/// which is made per call.
		/// </summary>
		readonly IValidationJob<IDataSourceWithDependenciesRuleSet> validateDataSourceResourceJob;
		readonly ITestDataSourceConnectionJob testDataSourceConnectionJob;
		readonly ISaveDataSourceResourceJob saveDataSourceResourceJob;
		/// <summary>
		/// Used only inside CreateJob and never forwarded; the job receives the add-pipelines job
		/// it produces instead.
		/// </summary>
		readonly IAddPipelinesJobFactory addPipelinesJobFactory;
		readonly IProcessAddedPipelinesJobFactory processAddedPipelinesJobFactory;
		readonly IPopulateAnalyticsJobFactory populateAnalyticsJobFactory;
		readonly ISavePipelinesJobFactory savePipelinesJobFactory;
		readonly IChangeDetectingModifiedPipelinesProvider changeDetectingModifiedPipelinesProvider;

		public GeneratePipelinesFromDataSourceJobFactory(
			IValidationJob<IDataSourceWithDependenciesRuleSet> validateDataSourceResourceJob,
			ITestDataSourceConnectionJob testDataSourceConnectionJob,
			ISaveDataSourceResourceJob saveDataSourceResourceJob,
			IAddPipelinesJobFactory addPipelinesJobFactory,
			IProcessAddedPipelinesJobFactory processAddedPipelinesJobFactory,
			IPopulateAnalyticsJobFactory populateAnalyticsJobFactory,
			ISavePipelinesJobFactory savePipelinesJobFactory, 
			IChangeDetectingModifiedPipelinesProvider changeDetectingModifiedPipelinesProvider)
		{
			this.validateDataSourceResourceJob = validateDataSourceResourceJob;
			this.testDataSourceConnectionJob = testDataSourceConnectionJob;
			this.saveDataSourceResourceJob = saveDataSourceResourceJob;
			this.addPipelinesJobFactory = addPipelinesJobFactory;
			this.processAddedPipelinesJobFactory = processAddedPipelinesJobFactory;
			this.populateAnalyticsJobFactory = populateAnalyticsJobFactory;
			this.savePipelinesJobFactory = savePipelinesJobFactory;
			this.changeDetectingModifiedPipelinesProvider = changeDetectingModifiedPipelinesProvider;
		}

		public IGeneratePipelinesFromDataSourceJob CreateJob(IConfiguredDataSource dataSource, IAddPipelinesOptions addPipelinesOptions)
		{
			// Built before the job, so each generated job carries its own add-pipelines job tied
			// to this dataSource and these options.
			var addPipelinesJob = addPipelinesJobFactory.CreateJob(dataSource, addPipelinesOptions);
			// Positional arguments must follow the job constructor's order; addPipelinesJob fills
			// the slot that corresponds to the factory's addPipelinesJobFactory field.
			return new GeneratePipelinesFromDataSourceJob(validateDataSourceResourceJob, testDataSourceConnectionJob,
				saveDataSourceResourceJob, addPipelinesJob, processAddedPipelinesJobFactory, populateAnalyticsJobFactory,
				savePipelinesJobFactory, changeDetectingModifiedPipelinesProvider);
		}
	}
}
