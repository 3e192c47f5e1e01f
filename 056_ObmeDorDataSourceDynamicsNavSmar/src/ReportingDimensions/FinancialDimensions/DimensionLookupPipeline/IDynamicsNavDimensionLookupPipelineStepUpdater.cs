/*
 * Asynchronously updates a pipeline's pivot step from the dimensions currently available, with
 * cancellation support.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions.DimensionLookupPipeline;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

public interface IDynamicsNavDimensionLookupPipelineStepUpdater
{
	/// <summary>
	/// The dimensions arrive as an IReadOnlyList, giving indexed access and a count but no way to
	/// change the list through this reference.
	/// </summary>
	Task UpdatePivotStep(IPipeline pipeline, IReadOnlyList<IDynamicsNavDimension> availableDimensions, CancellationToken cancellationToken);
}
