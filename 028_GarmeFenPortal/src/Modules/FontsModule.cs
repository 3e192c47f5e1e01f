/*
 * Registers OpenSansFontSource as the IFontSource implementation in the dependency injection
 * container.
 */
using GarmeFen.Core.Fonts;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Fonts;

namespace GarmeFen.Portal.Modules
{
    public class FontsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<OpenSansFontSource>().As<IFontSource>();
        }
    }
}
