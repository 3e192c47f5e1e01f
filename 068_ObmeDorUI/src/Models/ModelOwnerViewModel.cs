/*
 * Immutable name and friendly name pair, both fixed at construction.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class ModelOwnerViewModel(string name, string friendlyName)
{
    public string Name { get; } = name;
    public string FriendlyName { get; } = friendlyName;
}
