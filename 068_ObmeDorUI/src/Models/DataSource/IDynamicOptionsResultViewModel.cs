/*
 * View model carrying the DynamicOptionsResultType of a dynamic options request.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public interface IDynamicOptionsResultViewModel
    {
        DynamicOptionsResultType Result { get; }
    }
}
