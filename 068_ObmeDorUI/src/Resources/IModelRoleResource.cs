using ObmeDor.Core.Security;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// A model role resource, design-time (<see cref="ModelRoleResource"/>) or published
    /// (<see cref="PublishedModelRoleResource"/>), holding the role's state.
    /// </summary>
    public interface IModelRoleResource : IModellerResource<IModelRoleState>
    {
    }
}
