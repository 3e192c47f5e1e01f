/*
 * Places a model validation step in front of warehouse and cube creation. The aggregate first
 * yields the validation job, then a private nested aggregate. The nested aggregate yields the
 * warehouse and cube creation jobs only when that same validation job reports them as not
 * initialized. Both levels share one validation job instance, so the nested aggregate reads the
 * flags set on that instance. The outer CreateWarehouseJob and CreateCubeJob properties pass
 * through the nested ones, so they return null when the validation job reports that part as
 * already initialized.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Helper.Warehouse;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class CreateWarehouseAndCubeJob : AggregateJob, ICreateWarehouseAndCubeJob
    {
        private readonly IInitializeModelValidationJob _initializeModelValidationJob;
        private readonly CreationJobs _compositeJob;

        public CreateWarehouseAndCubeJob(
            IInitializeModelValidationJob initializeModelValidationJob,
            CreateCubeJob createCubeJob,
            ICreateWarehouseJob createWarehouseJob)
        {
            _initializeModelValidationJob = initializeModelValidationJob;
            _compositeJob = new CreationJobs(_initializeModelValidationJob, createCubeJob, createWarehouseJob);
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.RunParentsThenThrow;

        protected override IEnumerable<IJob> Children
        {
            get
            {
                yield return _initializeModelValidationJob;

                yield return _compositeJob;
            }
        }

        public IInitializeModelValidationJob InitializeModelValidationJob => _initializeModelValidationJob;
        public ICreateWarehouseJob CreateWarehouseJob => _compositeJob.CreateWarehouseJob;
        public CreateCubeJob CreateCubeJob => _compositeJob.CreateCubeJob;

        private class CreationJobs : AggregateJob
        {
            private readonly IInitializeModelValidationJob _initializeModelValidationJob;
            private readonly CreateCubeJob _createCubeJob;
            private readonly ICreateWarehouseJob _createWarehouseJob;

            public CreationJobs(
                IInitializeModelValidationJob initializeModelValidationJob,
                CreateCubeJob createCubeJob,
                ICreateWarehouseJob createWarehouseJob)
            {
                _initializeModelValidationJob = initializeModelValidationJob;
                _createCubeJob = createCubeJob;
                _createWarehouseJob = createWarehouseJob;
            }

            public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.RunParentsThenThrow;

            protected override IEnumerable<IJob> Children
            {
                get
                {
                    // Because this getter is an iterator, the flags are read when Children is
                    // enumerated, not when the job is built; the warehouse job is yielded before
                    // the cube job.
                    if (CreateWarehouseJob != null)
                        yield return _createWarehouseJob;
                    if (CreateCubeJob != null)
                        yield return _createCubeJob;
                }
            }

            /// <summary>
            /// Null when WarehouseNotInitialized is false. For example, a model whose warehouse
            /// exists but whose cube does not gets only the cube job from Children.
            /// </summary>
            public ICreateWarehouseJob CreateWarehouseJob =>
                _initializeModelValidationJob.WarehouseNotInitialized ? _createWarehouseJob : null;

            public CreateCubeJob CreateCubeJob =>
                _initializeModelValidationJob.CubeNotInitialized ? _createCubeJob : null;
        }
    }
}
