using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Query.ModelLinking
{
	/// <summary>
	/// This semantic model pipeline <see cref="PipelineDoesNotSupportOnDemandRefresh">can not</see>
	/// on demand refresh any of its source files when asked to do so.
	/// </summary>
	/// <remarks>
	/// Constructs a new instance of <see cref="PipelineDoesNotSupportOnDemandRefresh"/>.
	/// </remarks>
	public record PipelineDoesNotSupportOnDemandRefresh(UnsupportedOnDemandRefreshReason Reason) : IPipelineOnDemandRefreshSupport;

	/// <summary>
	/// This semantic model pipeline <see cref="PipelineSkipsOnDemandRefresh">skips</see> the on demand
	/// refresh of its source files when asked to do so.
	/// </summary>
	/// <remarks>
	/// Constructs a new instance of <see cref="PipelineSkipsOnDemandRefresh"/>.
	/// </remarks>
	public record PipelineSkipsOnDemandRefresh(SkipOnDemandRefreshReason Reason) : IPipelineOnDemandRefreshSupport;

	/// <summary>
	/// The result of an on-demand semantic model refresh.
	/// </summary>
	/// <remarks>
	/// The result of attempting to refresh a semantic model from its sources.
	/// </remarks>
	public record OnDemandResults(OnDemandRefreshResultFailure Failure, IReadOnlyList<OnDemandRefreshPipelineResults> Pipelines, Guid? ModelResourceId)
	{
		/// <summary>
		/// The result of a successful refresh.
		/// </summary>
		/// <remarks>
		/// The result of satisfactorily attempting to refresh a semantic model from its sources.
		/// </remarks>
		public static OnDemandResults Succeeded(IEnumerable<OnDemandRefreshPipelineResults> pipelines, Guid modelResourceId)
		{
			// ToArray copies the sequence once, so later changes to the caller's collection do not
			// alter the result. A success always carries a model id, and its Failure is None.
			return new OnDemandResults(OnDemandRefreshResultFailure.None, pipelines.ToArray(), modelResourceId);
		}

		/// <summary>
		/// The result of a failed refresh.
		/// </summary>
		/// <remarks>
		/// The result of having failed to refresh a semantic model from its sources.
		/// </remarks>
		public static OnDemandResults Failed(OnDemandRefreshResultFailure failure, Guid? modelResourceId)
		{
			// No pipeline ran, so Pipelines is an empty array rather than null and callers can
			// enumerate it without a null check.
			return new OnDemandResults(failure, Array.Empty<OnDemandRefreshPipelineResults>(), modelResourceId);
		}

		/// <summary>
		/// The result of a failed refresh with results.
		/// </summary>
		/// <remarks>
		/// The result of having failed to refresh a semantic model from its sources with actual pipeline
		/// results.
		/// </remarks>
		public static OnDemandResults FailedWithResults(OnDemandRefreshResultFailure failure, Guid? modelResourceId, IEnumerable<OnDemandRefreshPipelineResults> pipelines)
		{
			// Unlike Failed, this keeps whatever pipelines reported before the failure, copied
			// once by ToArray. A null sequence throws here.
			return new OnDemandResults(failure, pipelines.ToArray(), modelResourceId);
		}
	}
}
