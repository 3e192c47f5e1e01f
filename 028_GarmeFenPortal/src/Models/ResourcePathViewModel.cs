/*
 * Holds a resource path in two forms, with and without the organization, both fixed at
 * construction.
 */
namespace GarmeFen.Portal.Models
{
	public class ResourcePathViewModel {
		public ResourcePathViewModel(string withoutOrganization, string withOrganization)
		{
			WithoutOrganization = withoutOrganization;
			WithOrganization = withOrganization;
		}

		public string WithoutOrganization { get; private set; }
		public string WithOrganization { get; private set; }
	}
}
