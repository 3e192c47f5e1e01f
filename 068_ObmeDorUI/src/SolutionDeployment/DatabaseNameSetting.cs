/*
 * Defines the solution deployment database name as a string setting in the web-config store with a
 * default; the names provider prefixes it with the organization name.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.SolutionDeployment
{
    [SingleInstance]
    public class DatabaseNameSetting : StringSetting<IWebConfigSettingsStore>
    {
        public DatabaseNameSetting(IWebConfigSettingsStore store)
            : base(store)
        {
        }

        public override string Key => "SolutionDeploymentDatabaseName";
        protected override string DefaultValue => "SYSPRO_WH";
    }
}
