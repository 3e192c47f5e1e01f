/*
 * Builds a profile loader job from the preview loader job passed in as finalizePreviewJob; the new
 * job exposes its pipeline and any warehouse exception.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;
using ObmeDor.Core.DomainModel;
using Pelvazo.Collections;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IProfileLoaderJobFactory
	{
		IProfileLoaderJob CreateJob(IPreviewLoaderJob finalizePreviewJob);
	}
}
