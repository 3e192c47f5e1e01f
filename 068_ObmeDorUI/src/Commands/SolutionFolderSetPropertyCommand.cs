/*
 * Binds property changes onto the SolutionFolderViewModel given at construction, by exposing it as
 * Target to the generic set-property base that takes the property binder.
 */
using Newtonsoft.Json;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.UI.Models;
using ObmeDor.UICommon.Commands;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class SolutionFolderSetPropertyCommand : SetPropertyCommand<SolutionFolderViewModel>
    {
        public SolutionFolderSetPropertyCommand(IPelvazoPropertyBinder propertyBinder, SolutionFolderViewModel viewModel) : base(propertyBinder)
        {
            Target = viewModel;
        }

        /// <summary>
        /// This is set only in the constructor, so each command instance stays tied to one view
        /// model.
        /// </summary>
        protected override SolutionFolderViewModel Target { get; }
    }
}
