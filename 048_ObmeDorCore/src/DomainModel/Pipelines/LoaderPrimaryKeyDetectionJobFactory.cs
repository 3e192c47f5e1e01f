/*
 * Builds loader primary-key detection jobs by combining per-call inputs (model, key detection
 * options, warehouse operation context) with three collaborators injected once through the
 * constructor. Each call to CreateJob returns a new LoaderPrimaryKeyDetectionJob that receives the
 * same three injected instances.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;

namespace ObmeDor.Core.DomainModel.Pipelines;

internal class LoaderPrimaryKeyDetectionJobFactory : ILoaderPrimaryKeyDetectionJobFactory {
	private readonly IDetectLoaderPrimaryKeyFromPreviewJobFactory _detectLoaderPrimaryKeyFromPreviewJobFactory;
	private readonly ILoaderAndPipelineKeysAreEquivalentJudge _keysAreEquivalentJudge;
	private readonly ICopyLoaderKeysToPipelineKeysUpdater _copyLoaderKeysToPipelineKeysUpdater;

	public LoaderPrimaryKeyDetectionJobFactory(IDetectLoaderPrimaryKeyFromPreviewJobFactory detectLoaderPrimaryKeyFromPreviewJobFactory,
		ILoaderAndPipelineKeysAreEquivalentJudge keysAreEquivalentJudge,
		ICopyLoaderKeysToPipelineKeysUpdater copyLoaderKeysToPipelineKeysUpdater) {
		_detectLoaderPrimaryKeyFromPreviewJobFactory = detectLoaderPrimaryKeyFromPreviewJobFactory;
		_keysAreEquivalentJudge = keysAreEquivalentJudge;
		_copyLoaderKeysToPipelineKeysUpdater = copyLoaderKeysToPipelineKeysUpdater;
	}

	public ILoaderPrimaryKeyDetectionJob CreateJob(IReadOnlyModel model, Relational.Profiling.KeyDetectionOptions options, IWarehouseOperationContext warehouseOperationContext) {
		// The constructor order here is model, context, options, judge, preview job factory,
		// updater, which differs from this method's parameter order. A change to the job's
		// constructor has to keep these arguments in matching positions.
		return new LoaderPrimaryKeyDetectionJob(model, warehouseOperationContext, options, _keysAreEquivalentJudge, _detectLoaderPrimaryKeyFromPreviewJobFactory, _copyLoaderKeysToPipelineKeysUpdater);
	}
}
