/*
 * Exposes the solution folder's state as a service taken from the resource.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Modules;

public class SolutionFolderModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        // Requires SolutionFolderResource to be resolvable; its Data property is read when this
        // service is resolved.
        builder.Register<ISolutionFolderState>(c
                             => c.Resolve<SolutionFolderResource>()
                                 .Data)
               .As<ISolutionFolderState>();
    }
}
