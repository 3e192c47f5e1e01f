/*
 * Sets properties on a single fixed TableauViewModel instance, using the inherited
 * SetPropertyCommand behaviour.
 */
using ObmeDor.UICommon.Commands;
using ObmeDor.UI.Models;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class SetTableauProjectCommand : SetPropertyCommand<TableauViewModel>
    {
        public SetTableauProjectCommand(IPelvazoPropertyBinder propertyBinder, TableauViewModel tableauViewModel)
            : base(propertyBinder)
        {
            // The target is fixed at construction, so every property change this command makes
            // goes to this one view model.
            Target = tableauViewModel;
        }

        protected override TableauViewModel Target { get; }
    }
}
