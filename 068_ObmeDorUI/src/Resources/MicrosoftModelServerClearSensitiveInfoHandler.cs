/*
 * Strips sensitive information from a model server resource by asking the resource's data to clean
 * itself. The handler adds no logic of its own.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    ///     Removes sensitive info from resource.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceClearSensitiveInfoHandler<MicrosoftModelServerResource>) })]
    public class MicrosoftModelServerClearSensitiveInfoHandler : IResourceClearSensitiveInfoHandler<MicrosoftModelServerResource>
    {
        /// <inheritdoc />
        public void HandleCleanSensitiveInfo(MicrosoftModelServerResource resource)
        {
            resource.Data.CleanSensitiveInfo();
        }
    }
}
