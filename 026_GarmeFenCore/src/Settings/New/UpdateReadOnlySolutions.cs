/*
 * JSON system setting that holds auto-update options for read-only solutions, with a default built
 * in code.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class UpdateReadOnlySolutions : JsonSetting<ISystemSettingsStore, JsonAutoUpdateReadOnlySolutions>
{
    public UpdateReadOnlySolutions(ISystemSettingsStore store) : base(store) { }

    public override string Key => "UpdateReadOnlySolutions";

    /// <summary>
    /// A new object is built on each read: auto-update off, fallback time "6pm" as text, Sunday,
    /// and a 180-minute (three-hour) check interval.
    /// </summary>
    protected override JsonAutoUpdateReadOnlySolutions DefaultValue =>
        new JsonAutoUpdateReadOnlySolutions
		{
			AutoUpdate = false,
			FallbackTime = "6pm",
			FallbackDay = DayOfWeek.Sunday,
			CheckIntervalMinutes = 180
		};
}

/// <summary>
/// Every member is required, so any object initializer must set all four.
/// </summary>
public class JsonAutoUpdateReadOnlySolutions
{
    public required bool AutoUpdate { get; set; }

    public required string FallbackTime { get; set; }

    public required DayOfWeek FallbackDay { get; set; }

    public required int CheckIntervalMinutes { get; set; }
}
