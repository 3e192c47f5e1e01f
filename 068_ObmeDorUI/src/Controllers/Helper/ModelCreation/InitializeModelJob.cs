/*
 * Runs the whole initialisation of a model as one aggregate with four children, yielded in this
 * order: collation setup, saving the wizard's model, warehouse and cube creation, then
 * configuration. Three of the stages are exposed as properties; the collation job stays private.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class InitializeModelJob : AggregateJob, IInitializeModelJob
    {
        private readonly InitializeModelCollationJob _initializeModelCollationJob;

        public InitializeModelJob(InitializeModelCollationJob initializeModelCollationJob,
            ISaveWizardModelJob saveWizardModelJob,
            ICreateWarehouseAndCubeJob createWarehouseAndCubeJob,
            IConfigureModelJob configureModelJob)
        {
            _initializeModelCollationJob = initializeModelCollationJob;
            SaveWizardModelJob = saveWizardModelJob;
            CreateWarehouseAndCubeJob = createWarehouseAndCubeJob;
            ConfigureModelJob = configureModelJob;
        }

        public ISaveWizardModelJob SaveWizardModelJob { get; }
        public ICreateWarehouseAndCubeJob CreateWarehouseAndCubeJob { get; }
        public IConfigureModelJob ConfigureModelJob { get; }

        protected override IEnumerable<IJob> Children
        {
            get
            {
                // Children is an iterator re-evaluated on each enumeration; ConfigureModelJob
                // comes last, after warehouse and cube creation in the yielded order.
                yield return _initializeModelCollationJob;
                yield return SaveWizardModelJob;
                yield return CreateWarehouseAndCubeJob;
                yield return ConfigureModelJob;
            }
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.RunParentsThenThrow;
    }
}
