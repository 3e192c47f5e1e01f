/*
 * Autofac module wiring the IIS management services. Every component that takes a ServerManager
 * from the container receives the same single instance, while the other types are built anew on
 * each resolve.
 */
using Autofac;
using Microsoft.Web.Administration;
using Pelvazo.IisManager.Models;

namespace Pelvazo.IisManager
{
    public class IisManagerModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<ServerManager>().SingleInstance();
            // Registering WebsiteManager as itself lets Autofac resolve a Func<ServerManager,
            // WebsiteManager>, which builds a manager around a ServerManager the caller supplies.
            builder.RegisterType<WebsiteManager>().AsSelf().As<IWebsiteManager>();
            builder.RegisterType<WebsiteValidator>().As<IWebsiteValidator>();
            builder.RegisterType<SiteModelFactory>();
            builder.RegisterType<UrlFactory>().As<IUrlFactory>();
            builder.RegisterType<RegistryIisVersion>().As<IIisVersion>();
            builder.RegisterType<VirtualApplicationModelFactory>();
            builder.RegisterType<ApplicationPoolModelFactory>();
            builder.RegisterType<WindowsDirectorySecurity>().As<IDirectorySecurity>();
        }
    }
}
