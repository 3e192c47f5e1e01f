/*
 * Builds ConfigureImportedCxPipelinesJob instances for the CubeXpress migration. The constructor
 * takes the model, data source, repository and a set of pipeline helpers, updaters and factories,
 * and stores each one unchanged. CreateJob hands all of them to a new job, along with the three
 * job objects supplied by the caller. The factory never calls any of these dependencies itself, so
 * all of the work happens inside the created job. Every job made by one factory instance shares
 * the same dependency instances.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.Helper.CxMigration;
using ObmeDor.UI.Resources.Repository;


namespace ObmeDor.UI.Jobs.CxMigration
{
	// ReSharper disable once UnusedType.Global
	internal class ConfigureImportedPipelinesJobFactory : IConfigureImportedPipelinesJobFactory
	{
		/// <summary>
		/// Each field is read only in CreateJob; the factory keeps them solely to pass them into
		/// every job it builds.
		/// </summary>
		readonly IReadOnlyModel model;
		readonly IConfiguredDataSource dataSource;
		readonly IRepository repository;
		/// <summary>
		/// Unlike most fields, this is a concrete factory class, and it is passed on as a factory
		/// rather than as a built adder; keyConfigurationPopulatorFactory works the same way.
		/// </summary>
		readonly CxMigrationTruncatedDateColumnAdderFactory dateColumnAdderFactory;
		readonly ICxMigrationDsvCalculationAdder dsvCalculationAdder;
		readonly CxMigrationKeyConfigurationPopulatorFactory keyConfigurationPopulatorFactory;
		readonly IPipelineRelationshipMutator relationshipMutator;
		readonly IPipelineReferenceFactory pipelineReferenceFactory;
		readonly IDataSourceReferenceFactory dataSourceReferenceFactory;
		readonly IModelPipelineSearch modelPipelineSearch;
		readonly IColumnTranslationsUpdater columnTranslationsUpdater;
		readonly IPipelineHydrater pipelineHydrater;
		readonly IPipelineReferenceStateFactory pipelineReferenceStateFactory;
		readonly ICubeRelationshipHydrater cubeRelationshipHydrater;
		readonly IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater;
		readonly IRelationshipReferenceHydrater relationshipReferenceHydrater;
		readonly IAddHierarchyUpdater addHierarchyUpdater;
		readonly IAddCalculationUpdater addCalculationUpdater;
		readonly IAddColumnStepCascader addColumnStepCascader;
		readonly IUniqueNameGenerator uniqueNameGenerator;
		readonly IStepAdder stepAdder;
		readonly IMutableProcessScriptReferenceFactory processScriptReferenceFactory;
		readonly ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater;
		/// <summary>
		/// This is the last constructor parameter and the last job argument; a new dependency has
		/// to be added to the field list, the constructor and the CreateJob call alike.
		/// </summary>
		readonly IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider;

		/// <summary>
		/// Parameters are stored as given with no null checks, so a missing dependency is not
		/// detected when the factory is constructed.
		/// </summary>
		public ConfigureImportedPipelinesJobFactory(IReadOnlyModel model, IConfiguredDataSource dataSource,
			IRepository repository, CxMigrationTruncatedDateColumnAdderFactory dateColumnAdderFactory,
			ICxMigrationDsvCalculationAdder dsvCalculationAdder,
			CxMigrationKeyConfigurationPopulatorFactory keyConfigurationPopulatorFactory,
			IPipelineRelationshipMutator relationshipMutator,
			IPipelineReferenceFactory pipelineReferenceFactory, IDataSourceReferenceFactory dataSourceReferenceFactory,
			IModelPipelineSearch modelPipelineSearch, IColumnTranslationsUpdater columnTranslationsUpdater,
			IPipelineHydrater pipelineHydrater, IPipelineReferenceStateFactory pipelineReferenceStateFactory,
			ICubeRelationshipHydrater cubeRelationshipHydrater,
			IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater,
			IRelationshipReferenceHydrater relationshipReferenceHydrater, IAddHierarchyUpdater addHierarchyUpdater,
			IAddCalculationUpdater addCalculationUpdater, IAddColumnStepCascader addColumnStepCascader,
			IUniqueNameGenerator uniqueNameGenerator, IStepAdder stepAdder,
			IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
			ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater,
			IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
		{
			this.model = model;
			this.dataSource = dataSource;
			this.repository = repository;
			this.dateColumnAdderFactory = dateColumnAdderFactory;
			this.dsvCalculationAdder = dsvCalculationAdder;
			this.keyConfigurationPopulatorFactory = keyConfigurationPopulatorFactory;
			this.relationshipMutator = relationshipMutator;
			this.pipelineReferenceFactory = pipelineReferenceFactory;
			this.dataSourceReferenceFactory = dataSourceReferenceFactory;
			this.modelPipelineSearch = modelPipelineSearch;
			this.columnTranslationsUpdater = columnTranslationsUpdater;
			this.pipelineHydrater = pipelineHydrater;
			this.pipelineReferenceStateFactory = pipelineReferenceStateFactory;
			this.cubeRelationshipHydrater = cubeRelationshipHydrater;
			this.pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
			this.relationshipReferenceHydrater = relationshipReferenceHydrater;
			this.addHierarchyUpdater = addHierarchyUpdater;
			this.addCalculationUpdater = addCalculationUpdater;
			this.addColumnStepCascader = addColumnStepCascader;
			this.uniqueNameGenerator = uniqueNameGenerator;
			this.stepAdder = stepAdder;
			this.processScriptReferenceFactory = processScriptReferenceFactory;
			this.templateReferenceHydrater = templateReferenceHydrater;
			this.optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
		}

		/// <summary>
		/// Each call returns a new job. The three job arguments are forwarded as job objects, and
		/// nothing is read from them here, so this method does not need them to have run yet.
		/// </summary>
		public IConfigureImportedPipelinesJob CreateJob(IImportCxPipelinesJob importCxPipelinesJob,
			LoadCubeModelJob loadCubeModelJob, LoadCubeSettingsJob loadCubeSettingsJob)
		{
			// Arguments are positional and must follow the job constructor's order, which differs
			// from the field order here: repository comes second, the three jobs follow it, and
			// dataSource sits after addCalculationUpdater. Moving a dependency therefore means
			// checking both lists.
			return new ConfigureImportedCxPipelinesJob(model, repository, importCxPipelinesJob, loadCubeModelJob,
				loadCubeSettingsJob, dateColumnAdderFactory, dsvCalculationAdder, keyConfigurationPopulatorFactory,
				relationshipMutator, pipelineReferenceFactory, dataSourceReferenceFactory, modelPipelineSearch,
				columnTranslationsUpdater, pipelineHydrater, pipelineReferenceStateFactory, cubeRelationshipHydrater,
				pipelineColumnReferencesUpdater, relationshipReferenceHydrater, addHierarchyUpdater,
				addCalculationUpdater, dataSource, addColumnStepCascader, uniqueNameGenerator, stepAdder,
				processScriptReferenceFactory, templateReferenceHydrater, optimizeForWarehouseReportingProvider);
		}
	}
}
