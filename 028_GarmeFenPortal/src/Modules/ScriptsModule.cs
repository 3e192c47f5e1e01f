/*
 * Registers AllAssemblyScripts in the container as a single shared instance for all resolutions.
 */
using GarmeFen.Core;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Scripts;

namespace GarmeFen.Portal.Modules
{
    public class ScriptsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<AllAssemblyScripts>().SingleInstance();
        }
    }
}
