namespace ObmeDor.UI.Controllers.Helper;

/// <summary>
/// The dispatch id under which a data-source pipeline schema refresh reports its progress.
/// </summary>
public record RefreshDataSourcePipelinesSchemasRunnerConfig(string ProgressDispatchId);
