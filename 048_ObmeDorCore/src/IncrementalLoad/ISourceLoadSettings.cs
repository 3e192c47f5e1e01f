namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
/// How a source is loaded: one of FullLoadSourceLoadSettings, IncrementalSourceLoadSettings,
/// PartitionedSourceLoadSettings or OneTimeSourceLoadSettings (SourceLoadSettingsExtensions.Match
/// picks among them).
/// </summary>
public interface ISourceLoadSettings
{
}

/// <summary>The whole source is read each time.</summary>
public record FullLoadSourceLoadSettings : ISourceLoadSettings;

/// <summary>Only rows changed since the last load are read, by the timestamp column.</summary>
public record IncrementalSourceLoadSettings(IncrementalLoadTimestampColumnSettings TimestampColumnSettings) : ISourceLoadSettings;

/// <summary>The source is read once and kept.</summary>
public record OneTimeSourceLoadSettings : ISourceLoadSettings;
