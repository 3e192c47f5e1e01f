/*
 * Names a changed resource and its kind of change, both fixed once constructed.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class ResourceChangeInfo(string name, ChangeType changeType)
{
    public string Name { get; private set; } = name;
    public ChangeType ChangeType { get; private set; } = changeType;
}
