/*
 * Declares a source of settings items.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Settings
{
    [RegisterAllImplementations]
    public interface ISettingsPageProvider
    {
        IEnumerable<SettingsItem> Items();
    }
}
