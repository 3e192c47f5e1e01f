/*
 * Pairs a brand ID with a template ID, both held as strings.
 */
namespace GarmeFen.Portal.Helpers.Admin.Email
{
	public class BrandedEmailTemplate
	{
		public string BrandId { get; set; }
		public string TemplateId { get; set; }
	}
}
