/*
 * Base preview result contract, exposing only whether the result is valid.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Preview
{
    [UsedInTypeScript]
    public interface IPreviewResultViewModel
    {
        bool IsValid { get; }
    }
}
