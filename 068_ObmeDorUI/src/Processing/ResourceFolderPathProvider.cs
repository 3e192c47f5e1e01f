using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Processing;

/// <summary>
/// The folder a resource sits in, as its ancestors' names from the root ("/Models/Sales/"), read without a
/// user (the process notification e-mail runs in the background).
/// </summary>
[SingleInstance(As = new[] { typeof(IResourceFolderPathProvider) })]
public class ResourceFolderPathProvider(IInsecureResourceService insecureResourceService) : IResourceFolderPathProvider
{
    public string GetResourceFolderPath(Guid resourceId) => insecureResourceService.GetResourceProperties(resourceId).FolderPath;
}
