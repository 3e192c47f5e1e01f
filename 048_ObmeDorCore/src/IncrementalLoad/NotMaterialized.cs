/*
 * Record for the IMaterializedRange case that carries no timestamps.
 */
namespace ObmeDor.Core.IncrementalLoad;

public record NotMaterialized : IMaterializedRange;
