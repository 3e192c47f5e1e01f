using System;
using Pelvazo.Attributes;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Models
{
	/// <summary>
	/// This shape is used from TypeScript, so renaming members changes the client contract.
	/// </summary>
	[UsedInTypeScript]
	public class OrganizationVariablesViewModel
	{
		public Guid OrganizationId { get; set; }

		public BrandingViewModel Branding { get; set; }

		public OrganizationSettingsViewModel Settings { get; set; }

		/// <summary>
		/// Build never sets ApplicationInsights, so it stays null there.
		/// </summary>
		public ApplicationInsightsViewModel ApplicationInsights { get; set; }
	}
}
