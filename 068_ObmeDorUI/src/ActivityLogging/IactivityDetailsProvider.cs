/*
 * Exposes an activity's details as two read-only lists, one meant for telemetry; parent activities
 * also expose inherited details.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.ActivityLogging {
	public interface IActivityDetailsProvider {
		IReadOnlyList<IActivityDetail> Details { get; }
		IReadOnlyList<IActivityDetail> DetailsForTelemetry { get; }
	}

	public interface IParentActivity : IActivity, IActivityDetailsProvider {
		IReadOnlyList<IActivityDetail> InheritedDetails { get; }
	}
}
