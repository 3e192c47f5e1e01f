/*
 * Flag for whether a value outside the offered option list is allowed.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public interface ICanLimitValuesToOptions
    {
        bool AllowValueNotFromList { get; }
    }
}
