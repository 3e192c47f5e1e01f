using Pelvazo.Query;

namespace GarmeFen.Resources.Olap.QueryTracking
{
	/// <summary>
	/// Tracker that tracks nothing, so every query is allowed to run and nothing is ever cancelled.
	/// </summary>
	public class NullQueryTracker : IQueryTracker
	{
		NullQueryTracker()
		{ }

		public static readonly NullQueryTracker Instance = new NullQueryTracker();

		public void Release(ICancelableQuery command) { }

		/// <summary>
		/// Always true, so no query is ever refused.
		/// </summary>
		public bool TrackOrCancel(ICancelableQuery command)
		{
			return true;
		}

		// This is intentionally left blank because queries aren't tracked in this implementation.
		// ReSharper disable once UnusedParameter.Global
		public void CancelPreviousBatches(int batchId) { }

		// ReSharper disable once UnusedParameter.Global
		public void CancelQueries() { }

		public bool AnyQueriesActive => false;

		// ReSharper disable once UnusedParameter.Global
		public bool IsBatchIdTrackable(int batchId)
		{
			// No batch id is trackable, so batch cancellation never applies.
			return false;
		}
	}
}
