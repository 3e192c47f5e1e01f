/*
 * Binds property changes onto the MergeViewModel given at construction, by exposing it as Target
 * to the generic set-property base that takes the property binder.
 */
using Newtonsoft.Json;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.UI.Models;
using ObmeDor.UICommon.Commands;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class MergeSetPropertyCommand : SetPropertyCommand<MergeViewModel>
{
    public MergeSetPropertyCommand(IPelvazoPropertyBinder propertyBinder, MergeViewModel viewModel) : base(propertyBinder)
    {
        Target = viewModel;
    }

    protected override MergeViewModel Target { get; }
}
