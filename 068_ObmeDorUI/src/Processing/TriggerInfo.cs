/*
 * Tags an action with a TriggerType and an optional description, built through one static factory
 * per type; the factories that take a description set it, while Unknown leaves it null.
 */
#nullable enable
namespace ObmeDor.UI.Processing;

public record TriggerInfo(string? Description, TriggerType Type)
{
    /// <summary>
    /// Chains to the primary constructor, so a parameterless instance has a null description and
    /// equals TriggerInfo.Unknown under record value equality.
    /// </summary>
    public TriggerInfo() : this(default, TriggerType.Unknown) { }

    /// <summary>
    /// Builds a new instance on every access, but record equality still makes all of them compare
    /// equal.
    /// </summary>
    public static TriggerInfo Unknown => new(default, TriggerType.Unknown);
    public static TriggerInfo Manual(string description) => new(description, TriggerType.Manual);
    public static TriggerInfo Support(string description) => new(description, TriggerType.Support);
    public static TriggerInfo ApiUser(string description) => new(description, TriggerType.ApiUser);
    public static TriggerInfo Scheduled(string description) => new(description, TriggerType.Scheduled);
    public static TriggerInfo SolutionUpgrade(string description) => new(description, TriggerType.SolutionUpgrade);
    public static TriggerInfo ClientTools(string description) => new(description, TriggerType.ClientTools);
    public static TriggerInfo FromAnalytic(string description) => new(description, TriggerType.FromAnalytic);
}
