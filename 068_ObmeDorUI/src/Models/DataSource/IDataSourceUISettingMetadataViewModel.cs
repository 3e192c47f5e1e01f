/*
 * Adds layout to base setting metadata: grid row and column, label and tooltip keys, and an
 * overridable flag.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public interface IDataSourceUISettingMetadataViewModel : IDataSourceSettingMetadataViewModel
    {
        int Row { get; }
        int Column { get; }
        string LabelKey { get; }
        string TooltipKey { get; }
        bool Overridable { get; }
    }
}
