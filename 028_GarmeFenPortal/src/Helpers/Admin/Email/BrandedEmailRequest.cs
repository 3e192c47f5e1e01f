/*
 * Describes a branded email as a template code plus a JSON object of template data. KnownCodes
 * holds code strings, and the PartnerEmail constant's value is "PartnerInvite".
 */
namespace GarmeFen.Portal.Helpers.Admin.Email
{
	using Newtonsoft.Json.Linq;

	public class BrandedEmailRequest
	{
		public static class KnownCodes
		{
			public const string InviteEmail = "InviteEmail";
			public const string OwnerEmail = "OwnerEmail";
			public const string PartnerEmail = "PartnerInvite";
			public const string SubjectMessage = "SubjectMessage";
			public const string LoginSystemUpdate = "LoginSystemUpdate";
		}
		public string TemplateCode { get; set; }

		public JObject TemplateData { get; set; }
	}
}
