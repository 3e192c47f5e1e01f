/*
 * Holds a titled group of settings items and an image URL, set once in the constructor and exposed
 * through read-only properties marked for TypeScript use.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
namespace Pelvazo.Web.Core.Settings
{
    [UsedInTypeScript]
    public sealed class SettingsGroupItem
    {
        public SettingsGroupItem(IEnumerable<SettingsItem> items, string title, string imageUrl)
        {
            Items = items;
            Title = title;
            ImageUrl = imageUrl;
        }

        public IEnumerable<SettingsItem> Items { get; }
        public string Title { get; }
        public string? ImageUrl { get; }
    }
}
