/*
 * Registers NullResourceViewInfo as the only service that views built with this module receive.
 */
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Modules
{
    public class ModelFolderModule:IViewModule
    {
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<NullResourceViewInfo>().As<IResourceViewInfo>();
        }
    }
}
