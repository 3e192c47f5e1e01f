/*
 * Defines a boolean solution-released flag for solution deployment in the web-config settings
 * store, with a default of true when nothing overrides it.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.SolutionDeployment
{
    [SingleInstance]
    public class SolutionReleasedSetting : BooleanSetting<IWebConfigSettingsStore>
    {
        public SolutionReleasedSetting(IWebConfigSettingsStore store)
            : base(store)
        {
        }

        public override string Key => "SolutionDeploymentSolutionReleased";
        protected override bool DefaultValue => true;
    }
}
