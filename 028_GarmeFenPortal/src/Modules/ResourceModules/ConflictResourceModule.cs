/*
 * Sets up viewing of conflict resources with the generic ResourceViewInfo, and makes the summary
 * view state available from the conflict view state.
 */
namespace GarmeFen.Portal.Modules.ResourceModules
{
    using GarmeFen.Core.Resources.Conflicts;
    using GarmeFen.Portal.Controls.UserControls.ResourceControls.Conflicts;
    using GarmeFen.Portal.Models;
    using Pelvazo.DependencyInjection;

    using ResourceSummaryViewState = Pelvazo.Web.Core.Resources.ResourceSummaryViewState;

    public class ConflictResourceModule : Pelvazo.Web.Core.Resources.IViewModule
    {
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<ResourceViewInfo<ConflictResource>>()
                .As<Pelvazo.Web.Core.Resources.IResourceViewInfo>();
            // Anything asking for ResourceSummaryViewState receives the SummaryViewState of the
            // resolved IConflictResourceViewState, so one must be registered.
            builder.Register(c => c.Resolve<IConflictResourceViewState>().SummaryViewState)
                .As<ResourceSummaryViewState>();
        }
    }
}
