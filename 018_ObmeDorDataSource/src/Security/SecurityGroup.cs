namespace ObmeDor.DataSource.Security;

/// <summary>
/// A security group a data source reports (what 068's <c>SecurityGroupConverter</c> makes from the data-source
/// process's group): its typed id, its name and the source's own free-text group type.
/// </summary>
public sealed record SecurityGroup
{
    public SecurityGroupId Id { get; init; }

    public string Name { get; init; }

    public string GroupType { get; init; }
}
