/*
 * Marks whether the resource behind a view model has been persisted.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public interface IPersistedResourceViewModel
    {
        bool IsPersisted { get; }
    }
}
