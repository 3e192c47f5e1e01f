/*
 * Removes sensitive information from a model role resource by clearing the resolved members held
 * in the role's data.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    ///     Removes sensitive info from resource.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceClearSensitiveInfoHandler<ModelRoleResource>) })]
    public class ModelRoleClearSensitiveInfoHandler : IResourceClearSensitiveInfoHandler<ModelRoleResource>
    {
        /// <inheritdoc />
        public void HandleCleanSensitiveInfo(ModelRoleResource resource)
        {
            resource.Data.ClearResolvedMembers();
        }
    }
}
