/*
 * An Autofac module that puts one view state into a view scope, along with a lock filter and a
 * theme manager. Depending on the view state's runtime type, it also registers the resource with
 * its title, print settings and cube connection, and the command stack.
 */
using GarmeFen.Portal.Filters;
using GarmeFen.Portal.Helpers;
using GarmeFen.Presentation.Commands;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Resources.Themes;
using IThemeManagerFactory = GarmeFen.Resources.Themes.IThemeManagerFactory;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using GarmeFen.Resources;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Modules;

public class ViewStateModule : Module
{
    private readonly IViewState viewState;

    public ViewStateModule(IViewState viewState)
    {
        this.viewState = viewState;
    }

    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        // Registered under its own type, its base types and its interfaces, so any of those
        // resolves to this same instance.
        builder.RegisterInstance(viewState).AsSelfAndBaseTypes().AsImplementedInterfaces();
        builder.RegisterType<ViewStateLockFilter>().As<IControllerFilter>();

        // This is the organization-level theme manager. Resource view states add a second
        // IThemeManager below, and under Autofac's default the later registration is the one
        // resolved.
        builder.Register(c => c.Resolve<IThemeManagerFactory>().Create(c.Resolve<Core.Security.IOrganization>()))
            .As<IThemeManager>();

        viewState.IfIs<IResourceViewState>(vs =>
        {
            var resource = vs.Resource;

            builder.RegisterType<ResourceStyleSheetProvider>().As<IStyleSheetProvider>();

            builder.RegisterInstance(resource).AsSelfAndBaseTypes().AsImplementedInterfaces();
            // Built at resolve time from the resource plus the view state's theme overrides.
            builder.Register(c => c.Resolve<IThemeManagerFactory>().Create(resource, vs.ThemeOverrides))
                .As<IThemeManager>();

            resource.IfIs<IHasTitle>(titledResource =>
            {
                builder.RegisterInstance(titledResource).As<IHasTitle>();
            });

            resource.IfIs<IHasPrintSettings>(hasPrintSettings =>
            {
                builder.RegisterInstance(hasPrintSettings).As<IHasPrintSettings>();
            });

            resource.IfIs<OlapResource>(olapResource =>
            {
                RegisterConnection(builder, olapResource);
            });
        });

        viewState.IfIs<ICommandOwner>(vs =>
        {
            builder.RegisterInstance(vs.Commands).As<CommandStack>();
        });
    }

    private static void RegisterConnection(ContainerBuilder builder, OlapResource olapResource)
    {
        // Without a connection, neither ICubeConnectionInfo nor ICubeDefinition is registered, so
        // resolving either one in this scope fails.
        if (olapResource.Connection != null)
        {
            builder.RegisterInstance(olapResource.Connection).As<ICubeConnectionInfo>();
            // The definition is fetched through the factory on each resolve, using the connection
            // registered just above.
            builder.Register<ICubeDefinition>(c =>
                    c.Resolve<ICubeDefinitionFactory>().GetCubeDef(c.Resolve<ICubeConnectionInfo>()))
                .As<ICubeDefinition>();
        }
    }
}
