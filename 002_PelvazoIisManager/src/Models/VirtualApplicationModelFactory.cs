/*
 * Builds a VirtualApplicationModel from a live IIS Application. It looks up the application's pool
 * and delegates the pool's model to ApplicationPoolModelFactory.
 */
using System.Linq;
using Microsoft.Web.Administration;

namespace Pelvazo.IisManager.Models
{
	public class VirtualApplicationModelFactory
	{
		private readonly ApplicationPoolModelFactory _applicationPoolModelFactory;
		public VirtualApplicationModelFactory(ApplicationPoolModelFactory applicationPoolModelFactory)
		{
			_applicationPoolModelFactory = applicationPoolModelFactory;
		}

		/// <summary>
		/// Returns null when no pool with the application's pool name is found. Any exception
		/// thrown inside the try, including from the pool factory or from First() on an empty
		/// VirtualDirectories collection, is rethrown wrapped with the application path.
		/// </summary>
		public VirtualApplicationModel Create(Application application, ServerManager serverManager, string parentSiteName)
		{
			try
			{
				var applicationPool = serverManager.ApplicationPool(application.ApplicationPoolName);
				if (applicationPool == null) return null;

				return new VirtualApplicationModel(new ApplicationIdentifier(parentSiteName, application.Path))
				{
					PhysicalPath = application.VirtualDirectories.First().PhysicalPath,
					ApplicationPool = _applicationPoolModelFactory.Create(applicationPool)
				};
			}
			catch (System.Exception ex)
			{
				throw new VirtualApplicationModelCreationFailedException(application.Path, ex);
			}
		}
	}
}
