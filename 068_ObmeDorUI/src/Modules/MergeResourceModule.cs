/*
 * Wires up the merge resource for view use: Load registers nothing, while ConfigureForView adds
 * the view info, the merge rule set and the background-validation module, and pulls in the session
 * and merge modules.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.UI.Resources.Validation;
using ObmeDor.UI.Resources.View;
using ObmeDor.UI.Validation;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Modules;

public class MergeResourceModule : Module, IViewModule
{
    protected override void Load(ContainerBuilder builder)
    {
    }

    public void ConfigureForView(ContainerBuilder builder)
    {
        builder.RegisterType<MergeResourceView>()
               .As<IResourceViewInfo>();

        builder.RegisterResourceRuleSet<MergeResourceRuleSet>();
        builder.RegisterType<MergeBackgroundValidationModule>()
               .As<IBackgroundValidationModule>();

        // These modules are registered from the view path only, so a plain Load of this module
        // never brings them in.
        builder.RegisterModule<ModellerSessionModule>();

        builder.RegisterModule<MergeModule>();
    }
}
