namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

/// <summary>
/// Time zone choice of a calculated column meaning "the time zone the input column's values are in"
/// (the other choices are a model parameter or a fixed time zone id).
/// </summary>
public readonly record struct InputColumnTimeZone;
