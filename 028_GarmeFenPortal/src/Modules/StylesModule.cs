/*
 * Container module that maps IImageUrlBuilder to UriImageUrlBuilder.
 */
using Pelvazo.Collections;
using GarmeFen.Portal.Helpers;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules
{
    public class StylesModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<UriImageUrlBuilder>().As<IImageUrlBuilder>();
        }
    }
}
