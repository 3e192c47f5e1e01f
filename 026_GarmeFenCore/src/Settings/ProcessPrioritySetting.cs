namespace GarmeFen.Core.Settings
{
    /// <summary>
    /// The priority a started process runs at; the member names are ProcessPriorityClass's, which
    /// ProcessPrioritySettingExtensions.AsPriorityClass maps by text.
    /// </summary>
    public enum ProcessPrioritySetting
    {
        Idle,
        BelowNormal,
        Normal,
        AboveNormal,
        High
    }
}
