/*
 * Runs a column-selection change for a pipeline whose loader has a column selection: validation
 * first, then the selection update, then a composite job that processes the new columns, but only
 * when columns are being added. The children are built in CreateChildren and listed in
 * BootstrappedChildren, so ProcessNewSelectedColumnsJob stays null until CreateChildren has run.
 * The same IColumnSelectionChanges instance goes to every factory and candidate provider. The ids
 * of its ColumnsToBeAdded drive lookups, analytics, truncated date columns and relationship
 * detection. Source relationships, data relationships and data-source configuration are set up
 * only when the loader is a data source table loader.
 */
using Autofac;
using Autofac.AttributeExtensions;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using Add = ObmeDor.Core.Jobs.JobExtensions;

namespace ObmeDor.UI.Jobs {
    [Pelvazo.Attributes.NoAutomaticRegistration]
    class ChangeColumnSelectionJob: Core.DomainModel.Processing.Jobs.BootstrappingJob, IChangeColumnSelectionJob {

        /// <summary>
        /// Shared with every child job and candidate provider; ColumnsToBeAdded is read again each
        /// time a child is built or a candidate list is computed.
        /// </summary>
        readonly ObmeDor.Core.DomainModel.Workers.IColumnSelectionChanges _changes;
        readonly Core.DomainModel.Pipelines.IPipeline<Core.DomainModel.Pipelines.Loaders.ILoaderWithColumnSelection> _pipeline;
        readonly Core.Relational.Profiling.IValidatingRelationshipDetectionJobFactory _relationshipDetectionJobFactory;
        readonly Core.DataSources.IDataSourceModelUpdater _dataSourceModelUpdater;
        readonly Core.Relational.AddTruncatedDateColumnsForNewSelectedColumnsJobFactory _addTruncatedDateColumnsJobFactory;
        readonly ImportSourceLookupsForNewSelectedColumnsJobFactory _importSourceLookupsJobFactory;
        readonly PopulateAnalyticsForNewSelectedColumnsJobFactory _populateAnalyticsJobFactory;

        /// <summary>
        /// The validation and update jobs arrive ready-made and are exposed as properties. The
        /// remaining factories are held until CreateChildren needs them.
        /// </summary>
        public ChangeColumnSelectionJob(Core.DomainModel.Processing.IValidationJob<Core.DomainModel.Validation.Model.IWarehouseUsageRuleSet> validationJob, ObmeDor.Core.DomainModel.Workers.IColumnSelectionChanges changes, Core.DomainModel.Pipelines.IPipeline<Core.DomainModel.Pipelines.Loaders.ILoaderWithColumnSelection> pipeline, Core.Relational.Profiling.IValidatingRelationshipDetectionJobFactory relationshipDetectionJobFactory, Core.DataSources.IDataSourceModelUpdater dataSourceModelUpdater, IUpdateColumnSelectionJob updateColumnSelectionJob, Core.Relational.AddTruncatedDateColumnsForNewSelectedColumnsJobFactory addTruncatedDateColumnsJobFactory, ImportSourceLookupsForNewSelectedColumnsJobFactory importSourceLookupsJobFactory, PopulateAnalyticsForNewSelectedColumnsJobFactory populateAnalyticsJobFactory) {
            _changes = changes;
            _pipeline = pipeline;
            _relationshipDetectionJobFactory = relationshipDetectionJobFactory;
            _dataSourceModelUpdater = dataSourceModelUpdater;
            _addTruncatedDateColumnsJobFactory = addTruncatedDateColumnsJobFactory;
            _importSourceLookupsJobFactory = importSourceLookupsJobFactory;
            _populateAnalyticsJobFactory = populateAnalyticsJobFactory;
            ValidationJob = validationJob;
            UpdateColumnSelectionJob = updateColumnSelectionJob;
        }

        public override Core.Jobs.JobErrorBehavior ErrorBehavior => Core.Jobs.JobErrorBehavior.FailAndDontRunRemainingJobs;

        /// <summary>
        /// Only the new-columns job is built here, because the other two children were supplied
        /// through the constructor.
        /// </summary>
        protected override void CreateChildren(Serilog.ILogger logger) {
            ProcessNewSelectedColumnsJob = CreateProcessNewSelectedColumnsJob();
        }

        private IProcessNewSelectedColumnsJob CreateProcessNewSelectedColumnsJob() {
            // When no columns are being added, no child jobs are created and the property stays
            // null, which BootstrappedChildren checks before yielding it.
            if (_changes.ColumnsToBeAdded.None()) return null;
            // These three stay null unless the data source table loader branch below runs.
            // ProcessNewSelectedColumnsJob null-checks exactly these three before yielding them.
            Core.Relational.Profiling.IValidatingRelationshipDetectionJob<Core.Relational.Profiling.IRelationshipDetectionJob> dataRelationshipsJob = null;
            Core.Relational.Profiling.IValidatingRelationshipDetectionJob<Core.Relational.Profiling.IRelationshipDetectionJob> sourceRelationshipsJob = null;
            IDataSourceSpecificConfigurationForNewSelectedColumnsJob configureForDataSourceJob = null;
            // The first lambda handles a data source table loader. For the other loader kind
            // nothing is done, so only the lookup, analytics, truncated-date and date jobs are
            // created.
            _pipeline.Switch(
                dataSourceTableLoader => {
                    // Source relationship detection gets one candidate: the table loader together
                    // with the ids of the columns being added, copied into a list.
                    sourceRelationshipsJob = _relationshipDetectionJobFactory.CreateSourceJob(
                        new Core.Relational.Profiling.DefaultCandidatesProvider<Core.Relational.Profiling.SourceRelationshipDetectionCandidate>(
                            new[] {
                                new Core.Relational.Profiling.SourceRelationshipDetectionCandidate(
                                    dataSourceTableLoader,
                                    _changes.ColumnsToBeAdded
                                        .Select(c => c.Id)
                                        .ToList()
                                )
                            }
                        )
                    );
                    // Data relationships are searched for only when the resolved data source's
                    // profile settings ask for it and the manual relationship detection switch is
                    // off. If either condition fails, dataRelationshipsJob stays null.
                    if (dataSourceTableLoader.Loader.DataSource.Resolve().ProfileSettings.DetectDataRelationships && !Core.ModellerCoreSwitch.ManualRelationshipDetection.Enabled) {
                        dataRelationshipsJob = _relationshipDetectionJobFactory.CreateDataDetectedJob(new Core.Relational.Profiling.RelationshipDetectionOptions(),
                            new Core.Relational.Profiling.DefaultCandidatesProvider<Core.Relational.Profiling.DataRelationshipDetectionCandidate>(
                                new[] {
                                    new Core.Relational.Profiling.DataRelationshipDetectionCandidate(_pipeline, _changes.ColumnsToBeAdded.Select(c => c.Id).ToList(), true)
                                }
                            )
                        );
                    }
                    configureForDataSourceJob = new DataSourceSpecificConfigurationForNewSelectedColumnsJob(dataSourceTableLoader, _changes, _dataSourceModelUpdater);
                },
                pipelineLoader => { }
            );
            // Created before the date relationship job because the candidate provider below reads
            // this job's AddedTruncatedDateColumns.
            var addTruncatedDateColumnsJob = _addTruncatedDateColumnsJobFactory.CreateJob(_pipeline, _changes);
            // The truncated-date job is passed in as the IAddedTruncatedDateColumnsProvider.
            // Candidates is recomputed on every read, so it reflects whatever that job has added
            // by the time detection asks. ProcessNewSelectedColumnsJob runs the truncated-date job
            // before the date relationship job.
            var dateRelationshipsJob = _relationshipDetectionJobFactory.CreateDateJob(new WithTruncatedDateColumnsCandidatesProvider(_pipeline, _changes, addTruncatedDateColumnsJob));
            // Arguments follow the constructor's parameter order, not the run order;
            // ProcessNewSelectedColumnsJob.Children decides the sequence.
            return new ProcessNewSelectedColumnsJob(
                _importSourceLookupsJobFactory.CreateJob(_pipeline, _changes),
                _populateAnalyticsJobFactory.CreateJob(_pipeline, _changes),
                addTruncatedDateColumnsJob,
                sourceRelationshipsJob,
                dataRelationshipsJob,
                dateRelationshipsJob,
                configureForDataSourceJob
            );
        }

        /// <summary>
        /// Yields children in run order: validation, then the selection update, then the
        /// new-columns job if one was built.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<Core.Jobs.IJob> BootstrappedChildren {
            get {
                yield return ValidationJob;
                yield return UpdateColumnSelectionJob;
                if (ProcessNewSelectedColumnsJob != null) yield return ProcessNewSelectedColumnsJob;
            }
        }

        public Core.DomainModel.Processing.IValidationJob<Core.DomainModel.Validation.Model.IWarehouseUsageRuleSet> ValidationJob { get; }
        public IUpdateColumnSelectionJob UpdateColumnSelectionJob { get; }
        /// <summary>
        /// Set only by CreateChildren; it is null when no columns are being added.
        /// </summary>
        public IProcessNewSelectedColumnsJob ProcessNewSelectedColumnsJob { get; private set; }

        /// <summary>
        /// Supplies one date candidate that covers both the newly selected column ids and the
        /// truncated date columns added for them.
        /// </summary>
        private class WithTruncatedDateColumnsCandidatesProvider: Core.Relational.Profiling.ICandidatesProvider<Core.Relational.Profiling.IDateRelationshipDetectionCandidate> {
            private readonly Core.DomainModel.Pipelines.IPipeline _pipeline;
            private readonly Core.DomainModel.Workers.IColumnSelectionChanges _changes;
            private readonly Core.Relational.IAddedTruncatedDateColumnsProvider _addedTruncatedDateColumnsProvider;

            public WithTruncatedDateColumnsCandidatesProvider(Core.DomainModel.Pipelines.IPipeline pipeline, Core.DomainModel.Workers.IColumnSelectionChanges changes, Core.Relational.IAddedTruncatedDateColumnsProvider addedTruncatedDateColumnsProvider) {
                _pipeline = pipeline;
                _changes = changes;
                _addedTruncatedDateColumnsProvider = addedTruncatedDateColumnsProvider;
            }

            /// <summary>
            /// For example, if columns a and b are being added and the truncated-date job reports
            /// one added column t, the inner candidate gets the list a, b, t. That candidate is
            /// then wrapped in DateColumnFilteredDateRelationshipDetectionCandidate.
            /// </summary>
            public System.Collections.Generic.IReadOnlyList<Core.Relational.Profiling.IDateRelationshipDetectionCandidate> Candidates => new[] {
                new Core.Relational.Profiling.DateColumnFilteredDateRelationshipDetectionCandidate(
                    new Core.Relational.Profiling.SpecificDateRelationshipDetectionCandidate(
                        _pipeline,
                        _changes.ColumnsToBeAdded
                            .Select(c => c.Id)
                            .Concat(_addedTruncatedDateColumnsProvider.AddedTruncatedDateColumns)
                            .ToList()
                    )
                )
            };
        }
    }
}
