namespace ObmeDor.Core.Source;

/// <summary>
/// How a data source is processed: how many of its source materializations run at once.
/// </summary>
public record ProcessSettings(int MaxParallelMaterializeSource);

/// <summary>
/// How a data source is profiled: whether relationships are detected from its data, and whether its
/// additional sources are profiled too.
/// </summary>
public record ProfileSettings(bool DetectDataRelationships, bool ProfileAdditionalSources);
