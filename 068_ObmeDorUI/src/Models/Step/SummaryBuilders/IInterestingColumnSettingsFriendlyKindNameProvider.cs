/*
 * Maps a column id to a friendly name; the result may be null, so callers must check it.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    public interface IInterestingColumnSettingsFriendlyKindNameProvider
    {
        [CanBeNull]
        string GetFriendlyName(ColumnId columnId);
    }
}
