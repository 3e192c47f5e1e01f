/*
 * Sets a property on the view model of one model module, which is chosen by the Module name. The
 * base SetPropertyCommand does the binding; this class only supplies the target.
 */
using System.Linq;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Commands;
using Pelvazo.Text;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class ModelModuleSetPropertyCommand : SetPropertyCommand<ModuleViewModel>
    {
        private readonly IModelResource modelResource;
        private readonly ModelModuleInfoViewModelFactory modelModuleInfoViewModelFactory;

        public ModelModuleSetPropertyCommand(
            IPelvazoPropertyBinder propertyBinder,
            IModelResource modelResource,
            ModelModuleInfoViewModelFactory modelModuleInfoViewModelFactory) : base(propertyBinder)
        {
            this.modelResource = modelResource;
            this.modelModuleInfoViewModelFactory = modelModuleInfoViewModelFactory;
        }

        public string Module { get; set; }

        /// <summary>
        /// Module names are compared with EqualsIgnoreCase. First throws InvalidOperationException
        /// when no module matches, and it takes the earliest match if several do.
        /// </summary>
        protected override ModuleViewModel Target =>
            modelModuleInfoViewModelFactory.Create(modelResource.Modules.First(r => r.Name.EqualsIgnoreCase(Module)));
    }
}
