using ObmeDor.CubeModel;

namespace ObmeDor.Core.Security
{
    /// <summary>
    /// The dimension attribute a role's dimension permission filters on: its id and name.
    /// </summary>
    public record ModelRoleDimensionPermissionAttributeInfo(AttributeId AttributeId, string FriendlyName);
}
