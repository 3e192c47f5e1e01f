namespace ObmeDor.DataSource.Settings;

/// <summary>
/// Provides API to work with setting value associated with specific connection.
/// </summary>
public interface ISettingValue
{
    /// <summary>
    /// Gets stored setting value.
    /// </summary>
    object Value { get; }
}
