using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources
{
	public interface ISystemResourceRepository
	{
		/// <summary>
		/// SystemSave defaults the revision to CreateNew.
		/// </summary>
		void SystemSave(Resource resource, ResourceRevision revision = ResourceRevision.CreateNew);
		void SystemCreate(Resource resource);
	}
}
