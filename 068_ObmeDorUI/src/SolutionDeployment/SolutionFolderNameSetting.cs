/*
 * Defines the solution deployment solution folder name as a string setting in the web-config store
 * with a default; the names provider returns it as SolutionFolderName.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.SolutionDeployment
{
    [SingleInstance]
    public class SolutionFolderNameSetting : StringSetting<IWebConfigSettingsStore>
    {
        public SolutionFolderNameSetting(IWebConfigSettingsStore store)
            : base(store)
        {
        }

        public override string Key => "SolutionDeploymentSolutionFolderName";
        protected override string DefaultValue => "SYSPRO";
    }
}
