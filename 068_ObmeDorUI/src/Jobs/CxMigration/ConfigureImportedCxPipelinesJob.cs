/*
 * Configures pipelines created by the import job, using the cube model and cube settings loaded by
 * two other jobs. PerformAction runs a series of passes, and each pass visits every imported
 * pipeline before the next pass begins. The passes add lookup and cube relationships, then a
 * mapping step for lookups and staging calculations, then the lookups themselves, then a second
 * mapping step for DSV calculations, truncated date columns, keys and hierarchies. Later passes
 * find the two steps by name and skip a pipeline where the step is absent. At the end, column
 * references and translations are refreshed on every pipeline in the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.MigrationAssistant.CubeModel;
using ObmeDor.MigrationAssistant.CubeSettings;
using ObmeDor.MigrationAssistant.CubeXpress.StagingModel;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.Helper.CxMigration;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.Text;

namespace ObmeDor.UI.Jobs.CxMigration
{
    /// <summary>
    /// Holds no per-pipeline state between passes apart from the messages list; every other field
    /// is a collaborator injected once through the constructor and only read afterwards.
    /// </summary>
    internal class ConfigureImportedCxPipelinesJob : Core.DomainModel.Processing.Jobs.Job, IConfigureImportedPipelinesJob
    {
        /// <summary>
        /// Read-only model whose AllPipelines are refreshed in the last step of PerformAction,
        /// including pipelines this job did not import.
        /// </summary>
        private IReadOnlyModel _model;

        private IRepository _repository;

        /// <summary>
        /// Source of the pipelines to configure; each of its ImportPipelineJobs carries an
        /// ImportCxPipelineInformation, which may be null.
        /// </summary>
        private IImportCxPipelinesJob _importCxPipelinesJob;

        /// <summary>
        /// Supplies CubeModelInformation, from which the DSV table, dimension and measure group
        /// providers are built; it must have loaded before PerformAction runs.
        /// </summary>
        private LoadCubeModelJob _loadCubeModelJob;

        /// <summary>
        /// Supplies CubeSettingsInformation: per-table lookups, calculated columns, unsanitized
        /// table ids and financial dimensions.
        /// </summary>
        private LoadCubeSettingsJob _loadCubeSettingsJob;

        private CxMigrationTruncatedDateColumnAdderFactory _dateColumnAdderFactory;

        private ICxMigrationDsvCalculationAdder _dsvCalculationAdder;

        private CxMigrationKeyConfigurationPopulatorFactory _keyConfigurationPopulatorFactory;

        private IPipelineRelationshipMutator _relationshipMutator;

        private IPipelineReferenceFactory _pipelineReferenceFactory;

        private IDataSourceReferenceFactory _dataSourceReferenceFactory;

        private IModelPipelineSearch _modelPipelineSearch;

        private Core.DomainModel.Pipelines.Updaters.IColumnTranslationsUpdater _columnTranslationsUpdater;

        private IPipelineHydrater _hydrater;

        private IPipelineReferenceStateFactory _pipelineReferenceStateFactory;

        private ICubeRelationshipHydrater _cubeRelationshipHydrater;

        private Core.DomainModel.Pipelines.Updaters.IPipelineColumnReferencesUpdater _pipelineColumnReferencesUpdater;

        private IRelationshipReferenceHydrater _relationshipReferenceHydrater;

        private Core.DomainModel.Pipelines.Updaters.IAddHierarchyUpdater _addHierarchyUpdater;

        private Core.DomainModel.Pipelines.Updaters.IAddCalculationUpdater _addCalculationUpdater;

        private IConfiguredDataSource _dataSource;

        private IAddColumnStepCascader _addColumnStepCascader;

        private IUniqueNameGenerator _uniqueNameGenerator;

        /// <summary>
        /// Inserts the two mapping steps, each anchored at the id of an existing step.
        /// </summary>
        private IStepAdder _stepAdder;

        private IMutableProcessScriptReferenceFactory _processScriptReferenceFactory;

        private Core.DomainModel.ICommonOutputStepTemplateReferenceHydrater _templateReferenceHydrater;

        private Core.DomainModel.Pipelines.IOptimizeForWarehouseReportingProvider _optimizeForWarehouseReportingProvider;

        /// <summary>
        /// Holds the same text as the literal that AddConfigurationStep names its step with and
        /// that ImportLookups, AddStagingCalculations and AddDsvStep search for, so the name and
        /// the searches must stay in step.
        /// </summary>
        private const string ConfigurationStepName = "Lookups and Staging calculations";

        /// <summary>
        /// Holds the same text as the literal that AddDsvStep names its step with and that
        /// AddDsvCalculations, AddDateValueColumns and ConfigurePipelineKeys search for.
        /// </summary>
        private const string DsvCalcStepName = "DSV calculations";

        /// <summary>
        /// Collects only the pipeline-level progress lines; per-item lines are passed with
        /// showInJobTree false and dropped.
        /// </summary>
        private readonly List<string> _messages;

        public ConfigureImportedCxPipelinesJob(IReadOnlyModel model, IRepository repository, IImportCxPipelinesJob importCxPipelinesJob, LoadCubeModelJob loadCubeModelJob, LoadCubeSettingsJob loadCubeSettingsJob, CxMigrationTruncatedDateColumnAdderFactory dateColumnAdderFactory, ICxMigrationDsvCalculationAdder dsvCalculationAdder, CxMigrationKeyConfigurationPopulatorFactory keyConfigurationPopulatorFactory, IPipelineRelationshipMutator relationshipMutator, IPipelineReferenceFactory pipelineReferenceFactory, IDataSourceReferenceFactory dataSourceReferenceFactory, IModelPipelineSearch modelPipelineSearch, Core.DomainModel.Pipelines.Updaters.IColumnTranslationsUpdater columnTranslationsUpdater, IPipelineHydrater hydrater, IPipelineReferenceStateFactory pipelineReferenceStateFactory, ICubeRelationshipHydrater cubeRelationshipHydrater, Core.DomainModel.Pipelines.Updaters.IPipelineColumnReferencesUpdater pipelineColumnReferencesUpdater, IRelationshipReferenceHydrater relationshipReferenceHydrater, Core.DomainModel.Pipelines.Updaters.IAddHierarchyUpdater addHierarchyUpdater, Core.DomainModel.Pipelines.Updaters.IAddCalculationUpdater addCalculationUpdater, IConfiguredDataSource dataSource, IAddColumnStepCascader addColumnStepCascader, IUniqueNameGenerator uniqueNameGenerator, IStepAdder stepAdder, IMutableProcessScriptReferenceFactory processScriptReferenceFactory, Core.DomainModel.ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater, Core.DomainModel.Pipelines.IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            // Stores each dependency unchanged; the only value built here is the empty message
            // list.
            _model = model;
            _repository = repository;
            _importCxPipelinesJob = importCxPipelinesJob;
            _loadCubeModelJob = loadCubeModelJob;
            _loadCubeSettingsJob = loadCubeSettingsJob;
            _dateColumnAdderFactory = dateColumnAdderFactory;
            _dsvCalculationAdder = dsvCalculationAdder;
            _keyConfigurationPopulatorFactory = keyConfigurationPopulatorFactory;
            _relationshipMutator = relationshipMutator;
            _pipelineReferenceFactory = pipelineReferenceFactory;
            _dataSourceReferenceFactory = dataSourceReferenceFactory;
            _modelPipelineSearch = modelPipelineSearch;
            _columnTranslationsUpdater = columnTranslationsUpdater;
            _hydrater = hydrater;
            _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
            _cubeRelationshipHydrater = cubeRelationshipHydrater;
            _pipelineColumnReferencesUpdater = pipelineColumnReferencesUpdater;
            _relationshipReferenceHydrater = relationshipReferenceHydrater;
            _addHierarchyUpdater = addHierarchyUpdater;
            _addCalculationUpdater = addCalculationUpdater;
            _dataSource = dataSource;
            _addColumnStepCascader = addColumnStepCascader;
            _uniqueNameGenerator = uniqueNameGenerator;
            _stepAdder = stepAdder;
            _processScriptReferenceFactory = processScriptReferenceFactory;
            _templateReferenceHydrater = templateReferenceHydrater;
            _optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
            _messages = new List<string>();
        }

        /// <summary>
        /// Appends the message only when showInJobTree is true; with false the text is discarded
        /// and nothing is logged, so per-relationship, per-lookup and per-hierarchy detail never
        /// reaches Messages.
        /// </summary>
        private void AddMessage(string message, bool showInJobTree)
        {
            if (showInJobTree)
            {
                _messages.Add(message);
            }
        }

        /// <summary>
        /// Exposes the collected messages in the order the passes added them: for each pass, one
        /// line per imported pipeline.
        /// </summary>
        public IReadOnlyList<string> Messages => _messages;

        /// <summary>
        /// Reports Continue as this job's error behaviour to the base Job class.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        /// <summary>
        /// The order of passes matters: AddConfigurationStep must run before
        /// AddStagingCalculations, ImportLookups and AddDsvStep, which look up its step by name;
        /// AddDsvStep anchors its step at that configuration step, and the DSV-step passes run
        /// after it. Relationships are added before the lookups that walk them.
        /// </summary>
        protected override void PerformAction(ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            // NotNull drops import jobs that produced no pipeline information, so later passes
            // never see a null entry.
            ImportCxPipelineJobInformation[] importInformations = (from j in _importCxPipelinesJob.ImportPipelineJobs
                                                      select j.ImportCxPipelineInformation).NotNull().ToArray();
            // The three providers are built once from the same cube model and shared by every pass
            // that takes them; AddStagingCalculations builds its own equivalents instead.
            DsvTableInformationProvider dsvTableInformationProvider = new DsvTableInformationProvider(_loadCubeModelJob.CubeModelInformation);
            DimensionInformationProvider dimensionInformationProvider = new DimensionInformationProvider(_loadCubeModelJob.CubeModelInformation);
            MeasureGroupInformationProvider measureGroupInformationProvider = new MeasureGroupInformationProvider(_loadCubeModelJob.CubeModelInformation);
            importInformations.ForEach(delegate (ImportCxPipelineJobInformation p)
            {
                ImportLookupRelationships(p, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider);
            });
            importInformations.ForEach(delegate (ImportCxPipelineJobInformation p)
            {
                ImportCubeRelationships(p, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider);
            });
            importInformations.ForEach(AddConfigurationStep);
            importInformations.ForEach(AddStagingCalculations);
            importInformations.ForEach(delegate (ImportCxPipelineJobInformation p)
            {
                ImportLookups(p, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider);
            });
            importInformations.ForEach(AddDsvStep);
            importInformations.ForEach(delegate (ImportCxPipelineJobInformation p)
            {
                AddDsvCalculations(p, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider);
            });
            importInformations.ForEach(delegate (ImportCxPipelineJobInformation p)
            {
                AddDateValueColumns(p, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider);
            });
            importInformations.ForEach(delegate (ImportCxPipelineJobInformation p)
            {
                ConfigurePipelineKeys(p, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider);
            });
            importInformations.ForEach(delegate (ImportCxPipelineJobInformation p)
            {
                AddHierarchies(p, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider);
            });
            // Runs over all pipelines in the model, not just imported ones, so pipelines
            // referenced by the new relationships and lookups also get their column references and
            // translations updated.
            _model.AllPipelines.ForEach(delegate (IPipeline p)
            {
                _pipelineColumnReferencesUpdater.Update(p);
                _columnTranslationsUpdater.Update(p);
            });
        }

        /// <summary>
        /// Adds one flexible relationship for each distinct hop that starts at this pipeline's
        /// table, taken from the lookup paths of every table in the cube settings, not only this
        /// table's own lookups.
        /// </summary>
        private void ImportLookupRelationships(ImportCxPipelineJobInformation cxPipelineJobInformation, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            IPipeline pipeline = cxPipelineJobInformation.Pipeline;
            AddMessage("Importing lookup relationships for pipeline " + pipeline.Name.Database.Value, showInJobTree: true);
            // Flattens every lookup's RelationshipPath across all tables, keeps the hops whose
            // FromTableId equals this pipeline's table, and groups them by generated name. Two
            // lookups that both use the hop Sales to Customer on CustId->Id give one group, so the
            // relationship is added once.
            foreach (IGrouping<string, CubeSettingsRelationshipInformation> item in from r in _loadCubeSettingsJob.CubeSettingsInformation.TableInformation.SelectMany((CubeSettingsTableInformation t) => from l in t.Lookups
                                                                                                                                                                      from r in l.RelationshipPath
                                                                                                                                                                      select r).ToList()
                                                                                                                                                                      where r.FromTableId == cxPipelineJobInformation.TableInformation.CxTableId
                                                                                                                                                                      group r by GenerateRelationshipName(r))
            {
                // Hops in one group share a target table and mapping text, so the first one is
                // taken to stand for the whole group.
                CubeSettingsRelationshipInformation cubeSettingsRelationshipInformation = item.First();
                string name = item.Key;
                // Uses the unsanitized table id from the cube settings when a matching table
                // exists; otherwise builds a VirtualTableId from the CxTableId's schema and table.
                VirtualTableId virtualTableId = GetUnsanitizedTableId(cubeSettingsRelationshipInformation.ToTableId) ?? new VirtualTableId(cubeSettingsRelationshipInformation.ToTableId.Schema, cubeSettingsRelationshipInformation.ToTableId.Table);
                // The target is an existing pipeline built from that source table if one is found;
                // otherwise it is a proxy named after the target dimension, measure group or
                // table.
                IPipelineReferenceState pipelineForRelationship = GetPipelineForRelationship(virtualTableId, TargetPipelineName(cubeSettingsRelationshipInformation, dimensionInformationProvider, measureGroupInformationProvider));
                AddMessage("Adding relationship " + name, showInJobTree: false);
                IClauseGroupState<IRelationshipClauseState> clauseGroupState = GenerateRelationshipClauseStates(cubeSettingsRelationshipInformation, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider);
                pipeline.AddFlexibleRelationship(CreateRelationship(name, pipelineForRelationship, clauseGroupState));
            }
        }

        /// <summary>
        /// Builds a name from the target table and each mapping's two sides. For target table
        /// Customer, with mappings column CustId to column Id and literal A to column Type, it
        /// gives "Customer - CustId-&gt;Id, A-&gt;Type". The same text is used as the grouping key
        /// and as the name of each lookup path hop.
        /// </summary>
        private static string GenerateRelationshipName(CubeSettingsRelationshipInformation relationship)
        {
            string value = relationship.Mappings.Select((CubeSettingsRelationshipMappingInformation m) => RelationshipNameMappingFrom(m) + "->" + RelationshipNameMappingTo(m)).Join(", ");
            return $"{relationship.ToTableId.Table} - {value}";
        }

        /// <summary>
        /// Uses the literal FromValue when the from side is not a column, so literal mappings still
        /// show in the name.
        /// </summary>
        private static string RelationshipNameMappingFrom(CubeSettingsRelationshipMappingInformation mapping)
        {
            if (!mapping.FromColumnIsColumn)
            {
                return mapping.FromValue;
            }

            return mapping.FromColumn;
        }

        /// <summary>
        /// Mirrors RelationshipNameMappingFrom for the target side, giving ToValue for literals and
        /// ToColumn for columns.
        /// </summary>
        private static string RelationshipNameMappingTo(CubeSettingsRelationshipMappingInformation mapping)
        {
            if (!mapping.ToColumnIsColumn)
            {
                return mapping.ToValue;
            }

            return mapping.ToColumn;
        }

        private static FlexibleRelationshipState CreateRelationship(string relationshipName, IPipelineReferenceState targetPipeline, IClauseGroupState<IRelationshipClauseState> clauseGroup)
        {
            // Imported relationships get a fresh id, a fixed description, the user-added origin and a
            // weight of 1.0.
            return new FlexibleRelationshipState(new RelationshipId(Guid.NewGuid()), new GarmeFen.Core.Localization.LocalizableString(relationshipName), new GarmeFen.Core.Localization.LocalizableString(CxMigrationText.ImportedRelationshipDescription), targetPipeline, clauseGroup, Core.Relational.Profiling.RelationshipOrigin.UserAdded, 1.0);
        }

        private static CubeRelationshipState CreateRelationship(string relationshipName, IPipelineReferenceState targetPipeline, IEnumerable<ICubeRelationshipMapping> mappings)
        {
            // Cube relationships are created active, not as attribute relationships, and many-to-one
            // (each row relates to one primary-key row).
            return new CubeRelationshipState(new RelationshipId(Guid.NewGuid()), new GarmeFen.Core.Localization.LocalizableString(relationshipName), new GarmeFen.Core.Localization.LocalizableString(CxMigrationText.ImportedRelationshipDescription), targetPipeline, mappings, Core.Relational.Profiling.RelationshipOrigin.UserAdded, 1.0, null, isActive: true, RelationshipCardinality.ManyToOne, isAttributeRelationship: false);
        }

        /// <summary>
        /// Does nothing for a pipeline with no steps, which leaves it without a configuration step;
        /// every later pass that needs that step then skips the pipeline.
        /// </summary>
        private void AddConfigurationStep(ImportCxPipelineJobInformation cxPipelineJobInformation)
        {
            IPipeline pipeline = cxPipelineJobInformation.Pipeline;
            IStep step = pipeline.Steps.FirstOrDefault();
            if (step == null)
            {
                return;
            }

            Guid stepGuid = Guid.NewGuid();
            // Adds a mapping step with a fresh id, anchored at the id of the first step.
            _stepAdder.AddStep(pipeline, step.Id, new MappingStepFactory(), stepGuid, "Lookups and Staging calculations");
        }

        /// <summary>
        /// Anchors the DSV calculations step at the configuration step, so a pipeline that got no
        /// configuration step gets no DSV step either.
        /// </summary>
        private void AddDsvStep(ImportCxPipelineJobInformation cxPipelineJobInformation)
        {
            IPipeline pipeline = cxPipelineJobInformation.Pipeline;
            IStep step = pipeline.Steps.FirstOrDefault((IStep s) => s.Name == "Lookups and Staging calculations");
            if (step != null)
            {
                _stepAdder.AddStep(pipeline, step.Id, new MappingStepFactory(), Guid.NewGuid(), "DSV calculations");
            }
        }

        /// <summary>
        /// Adds each of the table's lookups as a column in the configuration step, then names the
        /// new column and fills in its analytics from the host table's cube attributes and
        /// measures.
        /// </summary>
        private void ImportLookups(ImportCxPipelineJobInformation cxPipelineJobInformation, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            IPipeline pipeline = cxPipelineJobInformation.Pipeline;
            IStep step = pipeline.Steps.FirstOrDefault((IStep s) => s.Name == "Lookups and Staging calculations");
            if (step == null)
            {
                return;
            }

            AddMessage("Importing lookups for pipeline " + pipeline.Name.Database.Value, showInJobTree: true);
            CubeSettingsTableInformation tableInformation = cxPipelineJobInformation.TableInformation;
            CxTableId cxTableId = tableInformation.CxTableId;
            // The host table's dimension, measure group and DSV info feed the providers used to
            // name and describe the new lookup columns; each of them may be null when the table is
            // not one of those kinds.
            CubeModelDimensionInformation sourceDimInfo = DimensionInformationForTable(cxTableId, dimensionInformationProvider);
            CubeModelMeasureGroupInformation sourceMgInfo = MeasureGroupInformationForTable(cxTableId, measureGroupInformationProvider);
            CubeModelDsvTableInformation sourceDsvTableInfo = DsvInformationForTable(cxTableId, dsvTableInformationProvider);
            DsvColumnInformationProvider dsvInfoProvider = new DsvColumnInformationProvider(sourceDsvTableInfo);
            AttributeInformationProvider attributeInfoProvider = new AttributeInformationProvider(sourceDimInfo, dsvInfoProvider);
            MeasureInformationProvider measureInfoProvider = new MeasureInformationProvider(sourceMgInfo);
            CxMigrationColumnNamesProvider columnNamesProvider = new CxMigrationColumnNamesProvider(attributeInfoProvider, measureInfoProvider, dsvInfoProvider);
            CxMigrationLocalColumnReferenceProvider localColumnReferenceProvider = new CxMigrationLocalColumnReferenceProvider(columnNamesProvider);
            CxMigrationColumnAnalyticsPopulator analyticsPopulator = new CxMigrationColumnAnalyticsPopulator(pipeline, localColumnReferenceProvider, dsvInfoProvider);
            // One cascader is used for the whole loop so that column changes are pushed past the
            // step once, after all lookups have been added.
            ChangeColumnStepCascader cascader = new ChangeColumnStepCascader();
            List<ColumnId> lookupColumnIds = new List<ColumnId>();
            foreach (CubeSettingsLookupInformation item in tableInformation.Lookups)
            {
                AddMessage("Adding lookup: " + LookupSummary(item), showInJobTree: false);
                // Builds the lookup path from this pipeline along the settings' RelationshipPath,
                // one part per hop.
                IReadOnlyList<LookupPathPartState> lookupPath = GenerateLookupPath(pipeline, item, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider);
                // The source column lives on the last hop's target table, so RelationshipPath must
                // not be empty; Last throws on an empty sequence.
                CxTableId targetTableId = item.RelationshipPath.Last().ToTableId;
                CubeModelDimensionInformation targetDimInfo = DimensionInformationForTable(targetTableId, dimensionInformationProvider);
                CubeModelMeasureGroupInformation targetMgInfo = MeasureGroupInformationForTable(targetTableId, measureGroupInformationProvider);
                CubeModelDsvTableInformation targetDsvTableInfo = DsvInformationForTable(targetTableId, dsvTableInformationProvider);
                // The column reference and data type are resolved against the target table, the
                // one the value is read from, and not against the host.
                IColumnReferenceState sourceColumnReference = GetLookupColumnReference(item.ColumnNameInSource, targetDimInfo, targetMgInfo, targetDsvTableInfo);
                // Falls back to the string data type when the target table or column is not in the
                // DSV or has no data type.
                Core.Relational.DataType lookupDataType = GetLookupDataType(targetDsvTableInfo, item.ColumnNameInSource);
                // Each lookup gets a new output column id made from a fresh Guid string.
                ColumnId columnId = new ColumnId(Guid.NewGuid().ToString());
                string hostColumnName = item.ColumnNameInHost;
                LookupSettings lookupSettings = new LookupSettings(columnId, lookupPath, sourceColumnReference, new DatabaseObjectName(new DisplayName(hostColumnName)), lookupDataType, null, false);
                // A new updater is built per lookup; its NullLookupRelationshipInheritor returns
                // no cube relationships, so the lookup adds none through inheritance.
                new AddLookupUpdater(new NullLookupRelationshipInheritor(), _relationshipMutator, new RelationshipNameGenerator(new UniqueNameGenerator()), _cubeRelationshipHydrater, _pipelineReferenceFactory, _addColumnStepCascader, _uniqueNameGenerator, new LookupSettingsAnalyticsProvider(new LookupColumnAnalyticsFetcher(new LookupColumnReferenceResolver()))).AddLookup(pipeline, step.Id, lookupSettings);
                // The attribute and measure are matched on the host column name, because the new
                // column lives in the host pipeline.
                CubeModelAttributeInformation cubeModelAttributeInformation = FindMatchingAttribute(sourceDimInfo, sourceDsvTableInfo, item.ColumnNameInHost);
                CubeModelMeasureInformation cubeModelMeasureInformation = FindMatchingMeasure(sourceMgInfo, item.ColumnNameInHost);
                ConfigureLookupColumn(lookupSettings, hostColumnName, columnNamesProvider, cubeModelAttributeInformation, cubeModelMeasureInformation, analyticsPopulator);
                lookupColumnIds.Add(lookupSettings.OutputColumnId);
            }

            // After all lookups are added, passes the new output column ids to the steps after the
            // configuration step.
            cascader.CascadeColumnChangesAfterStep(pipeline, step.Id, lookupColumnIds);
        }

        /// <summary>
        /// Naming must come first; the analytics populator is then given the same host column name
        /// as a DatabaseName.
        /// </summary>
        private static void ConfigureLookupColumn(ILookupSettings lookup, string columnName, CxMigrationColumnNamesProvider columnNamesProvider, CubeModelAttributeInformation attribute, CubeModelMeasureInformation measure, CxMigrationColumnAnalyticsPopulator analyticsPopulator)
        {
            UpdateLookupColumnName(lookup, columnName, columnNamesProvider);
            analyticsPopulator.PopulateColumnAnalytics(lookup.OutputColumnId, new DatabaseName(columnName), attribute, measure);
        }

        /// <summary>
        /// The display name comes from the host's naming provider. The final flag is true only when
        /// that display text equals the raw name. For example, CustName displayed as "Customer
        /// Name" gives false, and CustName displayed as CustName gives true.
        /// </summary>
        private static void UpdateLookupColumnName(ILookupSettings lookup, string columnName, CxMigrationColumnNamesProvider columnNamesProvider)
        {
            DisplayName columnDisplayName = columnNamesProvider.GetColumnDisplayName(columnName);
            lookup.Name = new DatabaseObjectName(columnDisplayName, new DatabaseName(columnName), columnName == columnDisplayName.Value);
        }

        /// <summary>
        /// Returns the DSV column's type only when the table info is present, a column matches and
        /// that column has a type; each other case gives StringDataType.Default.
        /// </summary>
        private static Core.Relational.DataType GetLookupDataType(CubeModelDsvTableInformation sourceTableInfo, string sourceColumnName)
        {
            if (sourceTableInfo != null)
            {
                CubeModelDsvColumnInformation cubeModelDsvColumnInformation = FindMatchingDsvColumn(sourceTableInfo, sourceColumnName);
                if (cubeModelDsvColumnInformation != null && cubeModelDsvColumnInformation.DataType != null)
                {
                    return cubeModelDsvColumnInformation.DataType;
                }
            }

            return StringDataType.Default;
        }

        /// <summary>
        /// Each hop is resolved relative to the pipeline the previous hop led to. For Sales to
        /// Customer to Region, the first part is parented on Sales and the second on the Customer
        /// target.
        /// </summary>
        private List<LookupPathPartState> GenerateLookupPath(IPipeline pipeline, CubeSettingsLookupInformation lookupInfo, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            // Starts from a reference to the host pipeline; the loop moves it forward one hop at a
            // time.
            IPipelineReferenceState pipelineReferenceState = _pipelineReferenceStateFactory.CreateReferenceState(pipeline);
            List<LookupPathPartState> lookupPath = new List<LookupPathPartState>();
            foreach (CubeSettingsRelationshipInformation item in lookupInfo.RelationshipPath)
            {
                VirtualTableId virtualTableId = GetUnsanitizedTableId(item.ToTableId) ?? new VirtualTableId(item.ToTableId.Schema, item.ToTableId.Table);
                IPipelineReferenceState targetPipelineReferenceState = GetPipelineForRelationship(virtualTableId, TargetPipelineName(item, dimensionInformationProvider, measureGroupInformationProvider));
                // The hop name uses the same format as the relationships from
                // ImportLookupRelationships.
                string name = GenerateRelationshipName(item);
                IClauseGroupState<IRelationshipClauseState> clauseGroupState = GenerateRelationshipClauseStates(item, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider);
                // The last-known state records the target, name and clauses; the relationship
                // reference gets a fresh id.
                ILastKnownRelationshipState lastKnownRelationshipState = new LastKnownFlexibleRelationshipState(targetPipelineReferenceState, name, clauseGroupState);
                IRelationshipReferenceState relationshipReferenceState = new RelationshipReferenceState(new RelationshipId(Guid.NewGuid()), lastKnownRelationshipState);
                // Hydrates the reference against the relationships of the current parent pipeline,
                // where IsParentPipelineJudge is given that parent's id, and then resolves it.
                _relationshipReferenceHydrater.Hydrate(relationshipReferenceState, new Core.DomainModel.Pipelines.RelationshipProviderReference(new Core.DomainModel.Pipelines.RelationshipProviderReferenceState(pipelineReferenceState), _pipelineReferenceFactory), new IsParentPipelineJudge(pipelineReferenceState.Id), _pipelineReferenceFactory).Resolve();
                lookupPath.Add(new LookupPathPartState(relationshipReferenceState));
                // Moves the parent to this hop's target so the next hop starts from there.
                pipelineReferenceState = targetPipelineReferenceState;
            }

            return lookupPath;
        }

        /// <summary>
        /// Gives text such as "RegionName (Name from Region)": the host column, the source column
        /// and the last hop's table. Like ImportLookups, it needs a non-empty path.
        /// </summary>
        private static string LookupSummary(CubeSettingsLookupInformation lookupInfo)
        {
            return $"{lookupInfo.ColumnNameInHost} ({lookupInfo.ColumnNameInSource} from {lookupInfo.RelationshipPath.Last().ToTableId.Table})";
        }

        /// <summary>
        /// Despite the parameter names, ImportLookups passes the target table's info here. The
        /// reference is built from that table's attribute, measure and DSV naming and wrapped as a
        /// ColumnReferenceState.
        /// </summary>
        private static IColumnReferenceState GetLookupColumnReference(string columnNameInSource, CubeModelDimensionInformation sourceDimInfo, CubeModelMeasureGroupInformation sourceMgInfo, CubeModelDsvTableInformation sourceDsvTableInfo)
        {
            DsvColumnInformationProvider dsvInfoProvider = new DsvColumnInformationProvider(sourceDsvTableInfo);
            AttributeInformationProvider attributeInfoProvider = new AttributeInformationProvider(sourceDimInfo, dsvInfoProvider);
            MeasureInformationProvider measureInfoProvider = new MeasureInformationProvider(sourceMgInfo);
            CxMigrationLocalColumnReferenceProvider cxMigrationLocalColumnReferenceProvider = new CxMigrationLocalColumnReferenceProvider(new CxMigrationColumnNamesProvider(attributeInfoProvider, measureInfoProvider, dsvInfoProvider));
            return new ColumnReferenceState(cxMigrationLocalColumnReferenceProvider.CreateColumnReference(columnNameInSource));
        }

        /// <summary>
        /// Returns the state of a reference to an existing pipeline when one matches the table;
        /// otherwise returns a proxy reference that carries only the fallback name.
        /// </summary>
        private IPipelineReferenceState GetPipelineForRelationship(VirtualTableId tableId, string fallbackTableName)
        {
            IPipeline pipeline = FindPipelineFromSourceTable(tableId);
            if (pipeline == null)
            {
                return CreatePipelineProxyForLookupRelationship(fallbackTableName);
            }

            // Uses the persisted resource id of the found pipeline, or a fresh Guid when that
            // resource has no Id.
            Guid value = _repository.Resolve<PipelineResource>(pipeline.Id).Id ?? Guid.NewGuid();
            // The reference shown carries the found pipeline's display name in the default
            // culture.
            return new PipelineReference<PipelineResource>(new PersistedPipelineReference<PipelineResource>(_repository, new PipelineReferenceState(pipeline.Id, value, pipeline.Name.Display.DefaultCultureValue)), _hydrater, _pipelineReferenceFactory, _dataSourceReferenceFactory, _processScriptReferenceFactory, _templateReferenceHydrater, _optimizeForWarehouseReportingProvider).State;
        }

        /// <summary>
        /// Takes the first pipeline that the search returns for the configured data source and
        /// table, or null when it returns none.
        /// </summary>
        private IPipeline FindPipelineFromSourceTable(VirtualTableId tableId)
        {
            return _modelPipelineSearch.FindExistingPipelines(_dataSource, tableId).FirstOrDefault();
        }

        /// <summary>
        /// Gives the proxy a new domain id and a new resource Guid, so it refers to no pipeline in
        /// the model and carries only the name.
        /// </summary>
        private IPipelineReferenceState CreatePipelineProxyForLookupRelationship(string pipelineName)
        {
            return new PipelineReference<PipelineResource>(new PersistedPipelineReference<PipelineResource>(_repository, new PipelineReferenceState(DomainObjectId.New(), Guid.NewGuid(), pipelineName)), _hydrater, _pipelineReferenceFactory, _dataSourceReferenceFactory, _processScriptReferenceFactory, _templateReferenceHydrater, _optimizeForWarehouseReportingProvider).State;
        }

        /// <summary>
        /// Both overloads below reduce to the table id: the relationship's ToTableId, or the
        /// dimension's DsvTableId.
        /// </summary>
        private static string TargetPipelineName(CubeSettingsRelationshipInformation relationship, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            return TargetPipelineName(relationship.ToTableId, dimensionInformationProvider, measureGroupInformationProvider);
        }

        private static string TargetPipelineName(CubeModelDimensionInformation relatedDimension, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            return TargetPipelineName(relatedDimension.DsvTableId, dimensionInformationProvider, measureGroupInformationProvider);
        }

        /// <summary>
        /// Prefers the dimension name, then the measure group name, then the bare table name. A
        /// table that is only a measure group named "Sales Facts" gives "Sales Facts"; a table that
        /// is neither gives its Table part.
        /// </summary>
        private static string TargetPipelineName(CxTableId tableId, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            CubeModelDimensionInformation cubeModelDimensionInformation = DimensionInformationForTable(tableId, dimensionInformationProvider);
            CubeModelMeasureGroupInformation cubeModelMeasureGroupInformation = MeasureGroupInformationForTable(tableId, measureGroupInformationProvider);
            return cubeModelDimensionInformation?.Name ?? cubeModelMeasureGroupInformation?.Name ?? tableId.Table;
        }

        /// <summary>
        /// Each mapping becomes one equality clause with a new id: the foreign-key side equals the
        /// primary-key side.
        /// </summary>
        private static IClauseNodeState<IRelationshipClauseState> CreateRelationshipClauseState(CubeSettingsRelationshipMappingInformation mapping, CubeSettingsRelationshipInformation relationship, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            return new RelationshipClauseState(Guid.NewGuid())
            {
                ForeignKeyExpression = FkExpressionForMapping(mapping, relationship, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider),
                Operator = OperatorType.Equal,
                PrimaryKeyExpressionState = PkExpressionForMapping(mapping, relationship, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider)
            };
        }

        /// <summary>
        /// A column on the from side becomes a local column reference on the relationship's
        /// FromTableId; otherwise the FromValue text is used as a literal.
        /// </summary>
        private static IFlexibleRelationshipForeignKeyClauseExpression FkExpressionForMapping(CubeSettingsRelationshipMappingInformation mapping, CubeSettingsRelationshipInformation relationship, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            if (mapping.FromColumnIsColumn)
            {
                return new FlexibleRelationshipForeignKeyColumnClauseExpression(CreateColumnReference(relationship.FromTableId, mapping.FromColumn, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider));
            }

            return new FlexibleRelationshipForeignKeyLiteralClauseExpression(mapping.FromValue);
        }

        /// <summary>
        /// A column on the to side is resolved on the ToTableId and wrapped in a
        /// ColumnReferenceState; otherwise ToValue is used as a literal.
        /// </summary>
        private static IFlexibleRelationshipPrimaryKeyClauseExpressionState PkExpressionForMapping(CubeSettingsRelationshipMappingInformation mapping, CubeSettingsRelationshipInformation relationship, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            if (mapping.ToColumnIsColumn)
            {
                return new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(new ColumnReferenceState(CreateColumnReferenceProvider(relationship.ToTableId, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider).CreateColumnReference(mapping.ToColumn)));
            }

            return new FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState(mapping.ToValue);
        }

        /// <summary>
        /// Resolves a column name to a local reference through the naming providers of the given
        /// table.
        /// </summary>
        private static ILocalColumnReference CreateColumnReference(CxTableId tableId, string columnName, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            return CreateColumnReferenceProvider(tableId, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider).CreateColumnReference(columnName);
        }

        /// <summary>
        /// Builds the naming chain for one table: DSV column info, attribute info over it, measure
        /// info, and then the column names provider that the reference provider uses. Any of the
        /// three table infos may be null.
        /// </summary>
        private static CxMigrationLocalColumnReferenceProvider CreateColumnReferenceProvider(CxTableId tableId, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            CubeModelDimensionInformation sourceDimInfo = DimensionInformationForTable(tableId, dimensionInformationProvider);
            CubeModelMeasureGroupInformation sourceMgInfo = MeasureGroupInformationForTable(tableId, measureGroupInformationProvider);
            DsvColumnInformationProvider dsvInfoProvider = new DsvColumnInformationProvider(DsvInformationForTable(tableId, dsvTableInformationProvider));
            AttributeInformationProvider attributeInfoProvider = new AttributeInformationProvider(sourceDimInfo, dsvInfoProvider);
            MeasureInformationProvider measureInfoProvider = new MeasureInformationProvider(sourceMgInfo);
            return new CxMigrationLocalColumnReferenceProvider(new CxMigrationColumnNamesProvider(attributeInfoProvider, measureInfoProvider, dsvInfoProvider));
        }

        /// <summary>
        /// The date pipeline's DateValue column is special-cased; every other column is resolved
        /// through the target table's naming providers as a remote reference.
        /// </summary>
        private static IRemoteColumnReference CreateRemoteColumnReference(IPipelineReference targetPipeline, CxTableId tableId, string columnName, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            if (IsDatePipelineDateColumn(targetPipeline, columnName))
            {
                return CreateRemoteDateColumnReference();
            }

            CubeModelDimensionInformation cubeModelDimensionInformation = DimensionInformationForTable(tableId, dimensionInformationProvider);
            CubeModelMeasureGroupInformation cubeModelMeasureGroupInformation = MeasureGroupInformationForTable(tableId, measureGroupInformationProvider);
            DsvColumnInformationProvider dsvInfoProvider = new DsvColumnInformationProvider(DsvInformationForTable(tableId, dsvTableInformationProvider));
            MeasureInformationProvider measureInfoProvider = new MeasureInformationProvider(cubeModelMeasureGroupInformation);
            CxMigrationRemoteColumnReferenceProvider cxMigrationRemoteColumnReferenceProvider = new CxMigrationRemoteColumnReferenceProvider(new CxMigrationColumnNamesProvider(new AttributeInformationProvider(cubeModelDimensionInformation, dsvInfoProvider), measureInfoProvider, dsvInfoProvider));
            return cxMigrationRemoteColumnReferenceProvider.CreateColumnReference(columnName);
        }

        /// <summary>
        /// The pipeline type is checked only when the reference is valid and the name is exactly
        /// "DateValue", compared case-sensitively; Resolve is called only in that case.
        /// </summary>
        private static bool IsDatePipelineDateColumn(IPipelineReference targetPipeline, string columnName)
        {
            if (targetPipeline.IsValid && !(columnName != "DateValue"))
            {
                return new PipelineTypeJudge().IsDatePipeline(targetPipeline.Resolve());
            }

            return false;
        }

        /// <summary>
        /// Builds the remote reference from a new CaptionedDateColumn's column id and name, with
        /// null as the third argument.
        /// </summary>
        private static RemoteColumnReference CreateRemoteDateColumnReference()
        {
            CaptionedDateColumn captionedDateColumn = new CaptionedDateColumn();
            return new RemoteColumnReference(captionedDateColumn.Column.Id, new DisplayName(captionedDateColumn.Name), null);
        }

        /// <summary>
        /// Adds cube relationships only for tables that are measure groups; a dimension-only table
        /// returns after its progress message.
        /// </summary>
        private void ImportCubeRelationships(ImportCxPipelineJobInformation cxPipelineJobInformation, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            IPipeline pipeline = cxPipelineJobInformation.Pipeline;
            AddMessage("Importing cube relationships for pipeline " + pipeline.Name.Database.Value, showInJobTree: true);
            CubeModelMeasureGroupInformation cubeModelMeasureGroupInformation = MeasureGroupInformationForTable(cxPipelineJobInformation.TableInformation.CxTableId, measureGroupInformationProvider);
            if (cubeModelMeasureGroupInformation == null)
            {
                return;
            }

            foreach (CubeModelRelationshipInformation relationship in cubeModelMeasureGroupInformation.Relationships)
            {
                // First throws when the cube model has no dimension with the relationship's
                // DimensionId.
                CubeModelDimensionInformation relatedDimension = _loadCubeModelJob.CubeModelInformation.Dimensions.First((CubeModelDimensionInformation d) => d.Id == relationship.DimensionId);
                // Skips a dimension on the measure group's own DSV table and any dimension whose
                // table is listed as a financial dimension in the cube settings; every other
                // related dimension becomes one cube relationship.
                if (relatedDimension.DsvTableId != cubeModelMeasureGroupInformation.DsvTableId && _loadCubeSettingsJob.CubeSettingsInformation.FinancialDimensionInformation.FirstOrDefault((CubeSettingsFinancialDimensionInformation d) => d.TableId == relatedDimension.DsvTableId) == null)
                {
                    VirtualTableId virtualTableId = GetUnsanitizedTableId(relatedDimension.DsvTableId) ?? new VirtualTableId(relatedDimension.DsvTableId.Schema, relatedDimension.DsvTableId.Table);
                    IPipelineReferenceState pipelineForRelationship = GetPipelineForRelationship(virtualTableId, TargetPipelineName(relatedDimension, dimensionInformationProvider, measureGroupInformationProvider));
                    // Keeps the relationship name from the cube model; unlike the flexible
                    // relationships, it is not generated from the mappings.
                    string name = relationship.Name;
                    IReadOnlyList<ICubeRelationshipMapping> mappings = GenerateRelationshipMappings(cubeModelMeasureGroupInformation, relationship, relatedDimension, pipelineForRelationship, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider);
                    AddMessage("Adding relationship " + name, showInJobTree: false);
                    pipeline.AddCubeRelationship(CreateRelationship(name, pipelineForRelationship, mappings));
                }
            }
        }

        /// <summary>
        /// Returns null when no settings table has this id, which makes callers fall back to a
        /// VirtualTableId built from the CxTableId.
        /// </summary>
        private VirtualTableId GetUnsanitizedTableId(CxTableId tableId)
        {
            return _loadCubeSettingsJob.CubeSettingsInformation.TableInformation.FirstOrDefault((CubeSettingsTableInformation t) => t.CxTableId == tableId)?.UnsanitizedTableId;
        }

        /// <summary>
        /// Pairs the measure group's foreign-key columns with the key attribute's key columns by
        /// position. FK [CustKey] against key columns [CustomerKey] gives one mapping, CustKey to
        /// CustomerKey.
        /// </summary>
        private IReadOnlyList<ICubeRelationshipMapping> GenerateRelationshipMappings(CubeModelMeasureGroupInformation measureGroup, CubeModelRelationshipInformation cubeDimension, CubeModelDimensionInformation relatedDimension, IPipelineReferenceState relatedPipeline, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            IReadOnlyList<string> foreignKeyColumns = cubeDimension.ForeignKeyColumns;
            // First throws when the related dimension has no key attribute.
            IReadOnlyList<string> keyColumns = relatedDimension.Attributes.First((CubeModelAttributeInformation a) => a.IsKeyAttribute).KeyColumns;
            List<ICubeRelationshipMapping> mappings = new List<ICubeRelationshipMapping>();
            foreignKeyColumns.ForEach2(keyColumns, delegate (string fkColumn, string pkColumn)
            {
                ILocalColumnReference localColumn = CreateColumnReference(measureGroup.DsvTableId, fkColumn, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider);
                // A reference to the related pipeline is created for each pair, so a DateValue key
                // column on a date pipeline maps to the captioned date column.
                IRemoteColumnReference referencedColumn = CreateRemoteColumnReference(_pipelineReferenceFactory.CreatePipelineReference(relatedPipeline), relatedDimension.DsvTableId, pkColumn, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider);
                mappings.Add(new RelationshipMapping(localColumn, referencedColumn));
            });
            return mappings;
        }

        /// <summary>
        /// Joins one clause per settings mapping with And. Two mappings, CustId-&gt;Id and literal
        /// A-&gt;Type, give "CustId = Id AND A = Type".
        /// </summary>
        private IClauseGroupState<IRelationshipClauseState> GenerateRelationshipClauseStates(CubeSettingsRelationshipInformation relationship, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            List<IClauseNodeState<IRelationshipClauseState>> clauses = relationship.Mappings.Select((CubeSettingsRelationshipMappingInformation m) => CreateRelationshipClauseState(m, relationship, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider)).ToList();
            return new ClauseGroupState<IRelationshipClauseState>(Guid.NewGuid(), clauses, LogicalOperator.And);
        }

        /// <summary>
        /// The matching helpers below wrap a single provider call; each may return null when
        /// nothing matches.
        /// </summary>
        private static CubeModelDsvColumnInformation FindMatchingDsvColumn(CubeModelDsvTableInformation dsvInfo, string columnName)
        {
            DsvColumnInformationProvider dsvColumnInformationProvider = new DsvColumnInformationProvider(dsvInfo);
            return dsvColumnInformationProvider.FindMatchingDsvColumn(columnName);
        }

        private static CubeModelMeasureInformation FindMatchingMeasure(CubeModelMeasureGroupInformation mgInfo, string columnName)
        {
            MeasureInformationProvider measureInformationProvider = new MeasureInformationProvider(mgInfo);
            return measureInformationProvider.FindMatchingMeasure(columnName);
        }

        private static CubeModelAttributeInformation FindMatchingAttribute(CubeModelDimensionInformation dimInfo, CubeModelDsvTableInformation hostDsvTableInfo, string columnName)
        {
            DsvColumnInformationProvider dsvInfoProvider = new DsvColumnInformationProvider(hostDsvTableInfo);
            AttributeInformationProvider attributeInformationProvider = new AttributeInformationProvider(dimInfo, dsvInfoProvider);
            return attributeInformationProvider.FindMatchingAttribute(columnName);
        }

        private static CubeModelDsvTableInformation DsvInformationForTable(CxTableId tableId, DsvTableInformationProvider dsvTableInformationProvider)
        {
            return dsvTableInformationProvider.GetDsvInformationForTable(tableId);
        }

        private static CubeModelDimensionInformation DimensionInformationForTable(CxTableId tableId, DimensionInformationProvider dimensionInformationProvider)
        {
            return dimensionInformationProvider.GetDimensionInformationForTable(tableId);
        }

        private static CubeModelMeasureGroupInformation MeasureGroupInformationForTable(CxTableId tableId, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            return measureGroupInformationProvider.GetMeasureGroupInformationForTable(tableId);
        }

        /// <summary>
        /// Adds the table's staging-stage calculated columns to the configuration step, then names
        /// and configures each column from its settings column name.
        /// </summary>
        private void AddStagingCalculations(ImportCxPipelineJobInformation pipelineJobInfo)
        {
            IPipeline pipeline = pipelineJobInfo.Pipeline;
            IStep step = pipeline.Steps.FirstOrDefault((IStep s) => s.Name == "Lookups and Staging calculations");
            if (step == null)
            {
                return;
            }

            AddMessage("Importing calculations from Staging for pipeline " + pipeline.Name.Database.Value, showInJobTree: true);
            CxTableId cxTableId = pipelineJobInfo.TableInformation.CxTableId;
            // Builds fresh providers from the cube model instead of taking the shared ones from
            // PerformAction; they read the same CubeModelInformation.
            CubeModelDimensionInformation dsvDimInfo = new DimensionInformationProvider(_loadCubeModelJob.CubeModelInformation).GetDimensionInformationForTable(cxTableId);
            CubeModelMeasureGroupInformation dsvMgInfo = new MeasureGroupInformationProvider(_loadCubeModelJob.CubeModelInformation).GetMeasureGroupInformationForTable(cxTableId);
            DsvColumnInformationProvider dsvInfoProvider = new DsvColumnInformationProvider(new DsvTableInformationProvider(_loadCubeModelJob.CubeModelInformation).GetDsvInformationForTable(cxTableId));
            AttributeInformationProvider attributeInfoProvider = new AttributeInformationProvider(dsvDimInfo, dsvInfoProvider);
            MeasureInformationProvider measureInfoProvider = new MeasureInformationProvider(dsvMgInfo);
            CxMigrationCalculationConfigurationWorker calculationConfigurationWorker = CalculationConfigurationWorker(pipeline, dsvInfoProvider, attributeInfoProvider, measureInfoProvider);
            ChangeColumnStepCascader cascader = new ChangeColumnStepCascader();
            List<ColumnId> calculatedColumnIds = new List<ColumnId>();
            // Only calculated columns of the ProcessOnce stage (StagingCalc here) are added here. Other stages are
            // left out.
            foreach (CubeSettingsCalculatedColumnInformation item in pipelineJobInfo.TableInformation.CalculatedColumns.Where((CubeSettingsCalculatedColumnInformation c) => c.CalculationStage == ComputedCalcType.StagingCalc))
            {
                AddMessage("Adding calculated column " + item.ColumnName + ": " + item.Expression, showInJobTree: false);
                // The column is first added with a default name and then given its expression;
                // ConfigureCalculatedColumn below gives it the settings name.
                SqlExpressionCalculationSettings sqlExpressionCalculationSettings = AddCalculatedColumn(pipeline, step, item.Expression, _addCalculationUpdater);
                // The detected type is overwritten only when the settings give one; otherwise the
                // type set by the expression update stays.
                if (item.DataType != null)
                {
                    sqlExpressionCalculationSettings.DetectedDataType = item.DataType;
                }

                // Looks up the column settings in the step's calculation transform by the new
                // output column id before configuring them.
                calculationConfigurationWorker.ConfigureCalculatedColumn(step.CalculationTransformSettings.GetColumnSettings(sqlExpressionCalculationSettings.OutputColumnId), item.ColumnName);
                calculatedColumnIds.Add(sqlExpressionCalculationSettings.OutputColumnId);
            }

            // Pushes all new calculated column ids past the configuration step in one call after
            // the loop.
            cascader.CascadeColumnChangesAfterStep(pipeline, step.Id, calculatedColumnIds);
        }

        /// <summary>
        /// Builds the same naming, reference and analytics chain that ImportLookups builds, wrapped
        /// in a calculation configuration worker for one pipeline.
        /// </summary>
        private static CxMigrationCalculationConfigurationWorker CalculationConfigurationWorker(IPipeline pipeline, DsvColumnInformationProvider dsvInfoProvider, AttributeInformationProvider attributeInfoProvider, MeasureInformationProvider measureInfoProvider)
        {
            CxMigrationColumnNamesProvider columnNamesProvider = new CxMigrationColumnNamesProvider(attributeInfoProvider, measureInfoProvider, dsvInfoProvider);
            CxMigrationLocalColumnReferenceProvider localColumnReferenceProvider = new CxMigrationLocalColumnReferenceProvider(columnNamesProvider);
            CxMigrationColumnAnalyticsPopulator analyticsPopulator = new CxMigrationColumnAnalyticsPopulator(pipeline, localColumnReferenceProvider, dsvInfoProvider);
            return new CxMigrationCalculationConfigurationWorker(analyticsPopulator, attributeInfoProvider, measureInfoProvider, columnNamesProvider);
        }

        /// <summary>
        /// Adds the settings to the step before setting the expression, which is parsed with no
        /// pipeline references available.
        /// </summary>
        private static SqlExpressionCalculationSettings AddCalculatedColumn(IPipeline pipeline, IStep targetStep, string expression, Core.DomainModel.Pipelines.Updaters.IAddCalculationUpdater addCalculationUpdater)
        {
            SqlExpressionCalculationSettings settings = new SqlExpressionCalculationSettings(ColumnId.New(), new DisplayName(ColumnText.Calculation_DefaultName));
            addCalculationUpdater.AddCalculation(pipeline, targetStep, settings);
            new SetCalculatedColumnExpressionUpdater().Update(settings, expression, Enumerable.Empty<IPipelineReferenceState>());
            return settings;
        }

        /// <summary>
        /// Hands the DSV calculations step and the table's DSV, dimension and measure group info to
        /// the DSV calculation adder; any of that info may be null.
        /// </summary>
        private void AddDsvCalculations(ImportCxPipelineJobInformation pipelineJobInfo, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            IPipeline pipeline = pipelineJobInfo.Pipeline;
            IStep step = pipeline.Steps.FirstOrDefault((IStep s) => s.Name == "DSV calculations");
            if (step == null)
            {
                return;
            }

            AddMessage("Importing calculations from DSV for pipeline " + pipeline.Name.Database.Value, showInJobTree: true);
            CxTableId cxTableId = pipelineJobInfo.TableInformation.CxTableId;
            _dsvCalculationAdder.AddDsvCalculations(pipeline, step, DsvInformationForTable(cxTableId, dsvTableInformationProvider), DimensionInformationForTable(cxTableId, dimensionInformationProvider), MeasureGroupInformationForTable(cxTableId, measureGroupInformationProvider));
        }

        /// <summary>
        /// Builds a date column adder for this pipeline and step and runs it once; pipelines
        /// without a DSV calculations step are skipped.
        /// </summary>
        private void AddDateValueColumns(ImportCxPipelineJobInformation pipelineJobInfo, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            IPipeline pipeline = pipelineJobInfo.Pipeline;
            IStep step = pipeline.Steps.FirstOrDefault((IStep s) => s.Name == "DSV calculations");
            if (step == null)
            {
                return;
            }

            AddMessage("Importing truncated date columns for pipeline " + pipeline.Name.Database.Value, showInJobTree: true);
            CxTableId cxTableId = pipelineJobInfo.TableInformation.CxTableId;
            _dateColumnAdderFactory.CreateDateColumnAdder(pipeline, step, DsvInformationForTable(cxTableId, dsvTableInformationProvider), DimensionInformationForTable(cxTableId, dimensionInformationProvider), MeasureGroupInformationForTable(cxTableId, measureGroupInformationProvider)).AddDateValueColumns();
        }

        /// <summary>
        /// Runs the key populator only when the DSV calculations step exists; the step itself is
        /// not passed to it, and the settings table info is.
        /// </summary>
        private void ConfigurePipelineKeys(ImportCxPipelineJobInformation pipelineJobInfo, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            IPipeline pipeline = pipelineJobInfo.Pipeline;
            if (pipeline.Steps.FirstOrDefault((IStep s) => s.Name == "DSV calculations") != null)
            {
                CxTableId cxTableId = pipelineJobInfo.TableInformation.CxTableId;
                _keyConfigurationPopulatorFactory.CreateKeyConfigurationPopulator(pipeline, pipelineJobInfo.TableInformation, DimensionInformationForTable(cxTableId, dimensionInformationProvider), MeasureGroupInformationForTable(cxTableId, measureGroupInformationProvider), DsvInformationForTable(cxTableId, dsvTableInformationProvider)).ConfigurePipelineKeys();
            }
        }

        /// <summary>
        /// Needs only that the table is a dimension with DSV info; unlike the step passes, it does
        /// not depend on either mapping step.
        /// </summary>
        private void AddHierarchies(ImportCxPipelineJobInformation cxPipelineInformation, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            CxTableId cxTableId = cxPipelineInformation.TableInformation.CxTableId;
            CubeModelDimensionInformation dimInfo = DimensionInformationForTable(cxTableId, dimensionInformationProvider);
            CubeModelDsvTableInformation hostDsvTableInfo = DsvInformationForTable(cxTableId, dsvTableInformationProvider);
            if (dimInfo == null || hostDsvTableInfo == null)
            {
                return;
            }

            DsvColumnInformationProvider dsvInfoProvider = new DsvColumnInformationProvider(hostDsvTableInfo);
            AttributeInformationProvider attributeInformationProvider = new AttributeInformationProvider(dimInfo, dsvInfoProvider);
            IPipeline pipeline = cxPipelineInformation.Pipeline;
            AddMessage("Importing hierarchies for pipeline " + pipeline.Name.Database.Value, showInJobTree: true);
            // Each hierarchy of the dimension becomes one pipeline hierarchy, created in the
            // dimension's order.
            foreach (CubeModelHierarchyInformation hierarchy in dimInfo.Hierarchies)
            {
                AddMessage("Importing hierarchy " + hierarchy.Name, showInJobTree: false);
                CreateHierarchy(hierarchy, pipeline, cxTableId, attributeInformationProvider, dsvInfoProvider, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider);
            }
        }

        private void CreateHierarchy(CubeModelHierarchyInformation cxHierarchy, IPipeline pipeline, CxTableId tableId, AttributeInformationProvider attributeInformationProvider, DsvColumnInformationProvider dsvColumnInformationProvider, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            // The hierarchy id is a new Guid in hyphenated "D" format; the updater adds it, and it
            // is then fetched back by that id.
            HierarchyId hierarchyId = new HierarchyId(Guid.NewGuid().ToString("D"));
            _addHierarchyUpdater.Add(pipeline.Analytics, hierarchyId, cxHierarchy.Name);
            IHierarchyAnalytics hierarchyAnalytics = pipeline.Analytics.DimensionHierarchies.First((IHierarchyAnalytics h) => h.Id == hierarchyId);
            // Maps each level to a column id in the level order, so the pipeline hierarchy keeps
            // the cube's order from top to bottom.
            IReadOnlyList<ColumnId> streamOfWorkThatCouldBeUsedForPopulatingTheHierarchyLevels = cxHierarchy.Levels.Select((CubeModelHierarchyLevelInformation level) => ColumnIdForLevel(level, pipeline, tableId, attributeInformationProvider, dsvColumnInformationProvider, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider)).ToArray();
            // A level that resolves to a null column id becomes a level on ColumnId("unknown
            // column") and is not dropped.
            hierarchyAnalytics.SetLevels(streamOfWorkThatCouldBeUsedForPopulatingTheHierarchyLevels.Select((ColumnId l) => new HierarchyLevel(l ?? new ColumnId("unknown column"))));
        }

        /// <summary>
        /// A key-attribute level uses the pipeline's primary key column when one is set;
        /// ConfigurePipelineKeys runs in the pass before AddHierarchies. Other levels resolve the
        /// attribute's key column name against the current pipeline schema.
        /// </summary>
        private static ColumnId ColumnIdForLevel(CubeModelHierarchyLevelInformation level, IPipeline pipeline, CxTableId tableId, AttributeInformationProvider attributeInformationProvider, DsvColumnInformationProvider dsvColumnInformationProvider, DsvTableInformationProvider dsvTableInformationProvider, DimensionInformationProvider dimensionInformationProvider, MeasureGroupInformationProvider measureGroupInformationProvider)
        {
            if (level.IsKeyAttribute && pipeline.Analytics.PrimaryKeyColumnId != null)
            {
                return pipeline.Analytics.PrimaryKeyColumnId;
            }

            string columnName = ColumnForLevelAttribute(level, attributeInformationProvider, dsvColumnInformationProvider);
            return CreateColumnReference(tableId, columnName, dsvTableInformationProvider, dimensionInformationProvider, measureGroupInformationProvider).GetLatestReference(pipeline.Schema).ColumnId;
        }

        /// <summary>
        /// A level whose source attribute matches no attribute uses the raw SourceAttribute text as
        /// the column name; a matched attribute has its key column chosen by the selector.
        /// </summary>
        private static string ColumnForLevelAttribute(CubeModelHierarchyLevelInformation level, AttributeInformationProvider attributeInformationProvider, DsvColumnInformationProvider dsvColumnInformationProvider)
        {
            CubeModelAttributeInformation cubeModelAttributeInformation = attributeInformationProvider.FindMatchingAttribute(level.SourceAttribute);
            if (cubeModelAttributeInformation == null)
            {
                return level.SourceAttribute;
            }

            return new CxMigrationLevelAttributeKeyColumnSelector(dsvColumnInformationProvider).ChooseKeyColumn(cubeModelAttributeInformation);
        }

        /// <summary>
        /// Passed to AddLookupUpdater so that adding a lookup inherits no cube relationships;
        /// InheritRelationships returns an empty array for any input.
        /// </summary>
        private class NullLookupRelationshipInheritor : ILookupRelationshipInheritor
        {
            public IEnumerable<ICubeRelationshipState> InheritRelationships(IPipeline pipeline, IEnumerable<IHydratedLookupSettings> newLookups)
            {
                return Array.Empty<ICubeRelationshipState>();
            }
        }
    }
}
