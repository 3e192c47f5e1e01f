using GarmeFen.Portal.Models;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules;

/// <summary>
/// This module contains the DI default registrations for Shape viewing
/// </summary>
public class ShapeModule : IViewModule {
    /// <summary>
    /// Registers the DI service instances for shapes being viewed
    /// </summary>
    /// <param name="builder">The builder used for DI registrations</param>
    public void ConfigureForView(ContainerBuilder builder) {
        // Registered inside a view-specific container, so IResourceViewInfo resolves to
        // ShapeViewInfo only while a shape is viewed.
        builder.RegisterType<ShapeViewInfo>().As<IResourceViewInfo>();
    }
}
