/*
 * Branding values passed to client script, marked for TypeScript use.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models
{
	[UsedInTypeScript]
	public class BrandingViewModel
	{
		public string BrandId { get; set; }
		public string KnowledgeBaseUrl { get; set; }
		public string HelpBaseUrl { get; set; }
		public bool IsCustomLogo { get; set; }
		public string LogoUrl { get; set; }
		/// <summary>
		/// Marked as possibly null, so readers must allow for a missing value.
		/// </summary>
		[CanBeNull]
		public string DefaultColorScheme { get; set; }
	}
}
