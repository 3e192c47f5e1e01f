/*
 * Loader summary view model that exposes only its loader type.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Loader;

namespace ObmeDor.UI.Models.Pipeline
{
    [UsedInTypeScript]
    public interface ILoaderSummaryViewModel
    {
        LoaderType LoaderType { get; }
    }
}
