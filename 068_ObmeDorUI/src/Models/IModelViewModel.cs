/*
 * Model view settings: a time zone id and a simple-view flag.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public interface IModelViewModel
    {
        string TimeZoneId { get; }
        bool ShowSimpleModelView { get; }
    }
}
