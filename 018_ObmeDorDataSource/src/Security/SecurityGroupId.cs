using Pelvazo.Primitives;

namespace ObmeDor.DataSource.Security;

/// <summary>
/// The source system's id of a security group.
/// </summary>
public class SecurityGroupId : TypedString
{
    public SecurityGroupId(string value) : base(value)
    {
    }
}
