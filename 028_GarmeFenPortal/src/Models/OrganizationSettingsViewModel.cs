/*
 * Organization-wide settings sent to client script, marked for TypeScript use.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Settings;

namespace GarmeFen.Portal.Models
{
	[UsedInTypeScript]
	public class OrganizationSettingsViewModel
	{
		public MapSettings MapSettings { get; set; }

		public string ApplicationName { get; set; }

		public bool PreventConsumerDefaultDrillThrough { get; set; }

		public bool LegacyDeployToCube { get; set; }

		/// <summary>
		/// Starts with MapSettings.DefaultApiKey unless a caller sets another value.
		/// </summary>
		public string DefaultMapboxApiKey { get; set; } = MapSettings.DefaultApiKey;
	}
}
