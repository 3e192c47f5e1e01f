/*
 * Returns the settings groups as a read-only collection.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Settings;

namespace GarmeFen.Portal.Controls.Settings;

public interface ISettingsGroupsProvider
{
	IReadOnlyCollection<SettingsGroupItem> Groups();
}
