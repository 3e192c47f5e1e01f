/*
 * Sets one named data-source setting to a string value by running the property setter inside the
 * validation runner. Execute returns the runner's task without awaiting or catching anything. Any
 * failure therefore reaches the caller through that task.
 */
using System.Threading.Tasks;

using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands 
{
    public class DataSourceSettingsSetPropertyCommand: IAsyncSetPropertyCommand
    {
        private readonly IValidationRunner validationRunner;
        private readonly ISettingsPropertySetter settingsPropertySetter;

        public DataSourceSettingsSetPropertyCommand(
            IValidationRunner validationRunner,
            ISettingsPropertySetter settingsPropertySetter)
        {
            this.validationRunner = validationRunner;
            this.settingsPropertySetter = settingsPropertySetter;
        }

        public string PropertyName { get; set; }
        public string PropertyValue { get; set; }

        public Task Execute()
        {
            return validationRunner.RunAndValidateAsync(() => settingsPropertySetter.UpdateProperty(PropertyName, PropertyValue));
        }
    }
}
