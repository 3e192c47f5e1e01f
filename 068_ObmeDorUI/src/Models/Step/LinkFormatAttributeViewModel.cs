/*
 * Pairs a link template token with its mapped column id, or with null if no column is mapped.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public class LinkFormatAttributeViewModel
{
    public string TokenName { get; set; }

    [CanBeNull]
    public string Column { get; set; }
}
