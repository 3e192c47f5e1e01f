/*
 * Strips sensitive content from a model resource by clearing the sensitive information held in its
 * data and then its model owners; registered as one shared instance.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] { typeof(IResourceClearSensitiveInfoHandler<ModelResource>) })]
    public class ModelClearSensitiveInfoHandler : IResourceClearSensitiveInfoHandler<ModelResource>
    {
        public void HandleCleanSensitiveInfo(ModelResource resource)
        {
            resource.Data.ClearSensitiveInfo();
            resource.ClearModelOwners();
        }
    }
}
