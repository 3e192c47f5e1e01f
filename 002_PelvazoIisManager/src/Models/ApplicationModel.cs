/*
 * Pairs a site model with one of its virtual application models in public, mutable fields.
 */
namespace Pelvazo.IisManager.Models
{
	public class ApplicationModel
	{
		public SiteModel Site;
		public VirtualApplicationModel VirtualApplication;

		public ApplicationModel(SiteModel site, VirtualApplicationModel virtualApplication)
		{
			Site = site;
			VirtualApplication = virtualApplication;
		}
	}
}
