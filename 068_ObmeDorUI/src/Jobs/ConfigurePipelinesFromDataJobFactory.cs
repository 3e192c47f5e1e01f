/*
 * Builds a ConfigurePipelinesFromDataJob for a list of newly added pipelines by asking one factory
 * per step for its child job. Every child receives the same pipeline list. Data relationship
 * detection is included only when profile settings and a core switch allow it.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Jobs
{
    internal class ConfigurePipelinesFromDataJobFactory : IConfigurePipelinesFromDataJobFactory
    {
        /// <summary>
        /// Read-only model; only the primary-key detection job is given it.
        /// </summary>
        private readonly IReadOnlyModel model;
        private readonly IWarehouseOperationContext warehouseOperationContext;
        private readonly ProfileSettings profileSettings;
        private readonly IValidatingLoaderPrimaryKeyDetectionJobFactory loaderPrimaryKeyDetectionJobFactory;
        private readonly IValidatingRelationshipDetectionJobFactory validatingRelationshipDetectionJobFactory;
        private readonly ISetInitialColumnSelectionJobFactory setInitialColumnSelectionJobFactory;
        private readonly ISetupWarehouseIncrementalJobFactory setupWarehouseIncrementalJobFactory;
        private readonly IAddAllTruncatedDateColumnsJobFactory addAllTruncatedDateColumnsJobFactory;
        private readonly IUpdateDataSupplierColumnsJobFactory updateDataSupplierColumnsJobFactory;

        public ConfigurePipelinesFromDataJobFactory(
            IReadOnlyModel model,
            IWarehouseOperationContext warehouseOperationContext,
            ProfileSettings profileSettings,
            IValidatingLoaderPrimaryKeyDetectionJobFactory loaderPrimaryKeyDetectionJobFactory, IValidatingRelationshipDetectionJobFactory validatingRelationshipDetectionJobFactory, ISetInitialColumnSelectionJobFactory setInitialColumnSelectionJobFactory, ISetupWarehouseIncrementalJobFactory setupWarehouseIncrementalJobFactory, IAddAllTruncatedDateColumnsJobFactory addAllTruncatedDateColumnsJobFactory, IUpdateDataSupplierColumnsJobFactory updateDataSupplierColumnsJobFactory)
        {
            this.model = model;
            this.warehouseOperationContext = warehouseOperationContext;
            this.profileSettings = profileSettings;
            this.loaderPrimaryKeyDetectionJobFactory = loaderPrimaryKeyDetectionJobFactory;
            this.validatingRelationshipDetectionJobFactory = validatingRelationshipDetectionJobFactory;
            this.setInitialColumnSelectionJobFactory = setInitialColumnSelectionJobFactory;
            this.setupWarehouseIncrementalJobFactory = setupWarehouseIncrementalJobFactory;
            this.addAllTruncatedDateColumnsJobFactory = addAllTruncatedDateColumnsJobFactory;
            this.updateDataSupplierColumnsJobFactory = updateDataSupplierColumnsJobFactory;
        }

        /// <summary>
        /// Children are created eagerly here, in the same order the aggregate later yields them,
        /// except that the data relationship job is built inside the constructor call.
        /// </summary>
        public IConfigurePipelinesFromDataJob CreateJob(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> addedPipeline)
        {
            // Key detection options come from KeyDetectionOptions.CreateDefault over the whole
            // pipeline list, together with the warehouse operation context.
            var loaderPrimaryKeyDetectionJob = loaderPrimaryKeyDetectionJobFactory.CreateJob(model, KeyDetectionOptions.CreateDefault(addedPipeline), warehouseOperationContext);
            var setInitialColumnSelectionJob = setInitialColumnSelectionJobFactory.CreateJob(addedPipeline);
            var setupWarehouseIncrementalJob = setupWarehouseIncrementalJobFactory.CreateJob(addedPipeline);
            var addAllTruncatedDateColumnsJob = addAllTruncatedDateColumnsJobFactory.CreateJob(addedPipeline);
            // Each pipeline becomes one date candidate: an all-columns candidate wrapped in a
            // date-column filter. ToList materialises the candidates now, so pipelines added to
            // the list later are not included.
            var validatingDateRelationshipDetectionJob = validatingRelationshipDetectionJobFactory.CreateDateJob(new DefaultCandidatesProvider<IDateRelationshipDetectionCandidate>(
                addedPipeline.Select(p => new DateColumnFilteredDateRelationshipDetectionCandidate(new AllPipelineColumnDateRelationshipDetectionCandidate(p))).ToList()));
            var updateDataSupplierColumnsJob = updateDataSupplierColumnsJobFactory.CreateJob(addedPipeline);

            return new ConfigurePipelinesFromDataJob(
                loaderPrimaryKeyDetectionJob, 
                CreateDetectRelationshipJob(addedPipeline),
                setInitialColumnSelectionJob,
                setupWarehouseIncrementalJob,
                addAllTruncatedDateColumnsJob,
                validatingDateRelationshipDetectionJob,
                updateDataSupplierColumnsJob);
        }

        /// <summary>
        /// Returns null when detection is off; the aggregate job then leaves this step out of its
        /// children.
        /// </summary>
        private IValidatingRelationshipDetectionJob<IRelationshipDetectionJob>? CreateDetectRelationshipJob(
            IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> addedPipeline)
        {
            // A job is built only when DetectDataRelationships is true and
            // ManualRelationshipDetection is disabled. For example, with the setting true and the
            // switch enabled, the result is null. Candidates are one
            // DataRelationshipDetectionCandidate per pipeline, each given false.
            return profileSettings.DetectDataRelationships && !Core.ModellerCoreSwitch.ManualRelationshipDetection.Enabled
                ? validatingRelationshipDetectionJobFactory.CreateDataDetectedJob(
                    new RelationshipDetectionOptions(), 
                    new DefaultCandidatesProvider<DataRelationshipDetectionCandidate>(addedPipeline.Select(p => new DataRelationshipDetectionCandidate(p, false)).ToList()))
                : null;
        }
    }
}
