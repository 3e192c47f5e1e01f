namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
/// Settings that controls how process incremental datasource definition
/// </summary>
public record ProcessIncrementalLoadSettings(ProcessIncrementalLoadType IncrementalLoadType, bool SynchronizeDeletes);
