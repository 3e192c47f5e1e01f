/*
 * Registers SavingResourceTagManager as the default resource tag manager; the module is visible
 * only inside its own assembly.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules
{
    internal class ResourcePropertiesModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<SavingResourceTagManager>().As<IDefaultResourceTagManager>();
        }
    }
}
