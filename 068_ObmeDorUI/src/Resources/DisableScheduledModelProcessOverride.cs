using System.Diagnostics.CodeAnalysis;
using Pelvazo.Attributes;
using NodaTime;

namespace ObmeDor.UI.Resources;

/// <summary>
/// Pauses scheduled processing of a model until DisableUntil, with a recorded reason that is logged
/// for each skipped run.
/// </summary>
public class DisableScheduledModelProcessOverride {
	[ForXmlSerializationOnly]
	public DisableScheduledModelProcessOverride() {
	}

	[SetsRequiredMembers]
	public DisableScheduledModelProcessOverride(Instant disableUntil, string reason) {
		DisableUntil = disableUntil;
		Reason = reason;
	}

	/// <summary>
	/// The date/time of the scheduled model to be disabled until.
	/// </summary>
	public required Instant DisableUntil { get; [ForXmlSerializationOnly] set; }
	
	/// <summary>
	/// The documented reason why the model is disabled.
	/// </summary>
	public required string Reason { get; [ForXmlSerializationOnly] set; }
}
