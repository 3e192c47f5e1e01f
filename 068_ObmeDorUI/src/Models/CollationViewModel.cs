/*
 * Holds a collation setting: a sort method plus flags for case and accent sensitivity.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class CollationViewModel
{
    public CollationSortMethod SortMethod { get; set; }
    public bool CaseSensitive { get; set; }
    public bool AccentSensitive { get; set; }
}
