/*
 * Defines the solution deployment key as a string setting in the web-config store with a default;
 * DeploySolution uses it for module licensing and for the deployment run.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.SolutionDeployment
{
    [SingleInstance]
    public class SolutionKeySetting : StringSetting<IWebConfigSettingsStore>
    {
        public SolutionKeySetting(IWebConfigSettingsStore store)
            : base(store)
        {
        }

        public override string Key => "SolutionDeploymentSolutionKey";
        protected override string DefaultValue => "Pelvazo Technology Pty Ltd.SYSPRO";
    }
}
