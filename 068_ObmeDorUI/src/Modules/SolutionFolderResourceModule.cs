/*
 * Registers the solution folder resource's view info for view use, together with the session
 * module and SolutionFolderModule, which supplies the folder state; Load itself registers nothing.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.UI.Resources.View;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Modules;

public class SolutionFolderResourceModule : Module, IViewModule
{
    protected override void Load(ContainerBuilder builder)
    {
    }

    public void ConfigureForView(ContainerBuilder builder)
    {
        builder.RegisterType<SolutionFolderResourceView>()
               .As<IResourceViewInfo>();

        builder.RegisterModule<ModellerSessionModule>();
        builder.RegisterModule<SolutionFolderModule>();
    }
}
