/*
 * Folders need no view logic of their own: the view setup registers only the generic
 * ResourceViewInfo closed over Folder.
 */
namespace GarmeFen.Portal.Modules
{
    using GarmeFen.Core.Resources;
    using GarmeFen.Portal.Models;
    using Pelvazo.DependencyInjection;
    using Pelvazo.Web.Core.Resources;

    public class FolderModule : IViewModule
    {
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<ResourceViewInfo<Folder>>().As<IResourceViewInfo>();
        }
    }
}
