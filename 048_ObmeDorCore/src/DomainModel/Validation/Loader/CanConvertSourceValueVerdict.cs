/*
 * Outcome of a conversion check: a success flag plus the value it concerns.
 */
namespace ObmeDor.Core.DomainModel.Validation.Loader;

public record CanConvertSourceValueVerdict(
	bool CanConvert,
	string Value);
