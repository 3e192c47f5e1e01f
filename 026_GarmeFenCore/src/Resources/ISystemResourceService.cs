namespace GarmeFen.Core.Resources
{
	public interface ISystemResourceService
	{
		/// <summary>
		/// Reads system resources by id with no principal.
		/// </summary>
		ResourceProperties GetSystemResourceProperties(System.Guid resourceId);
		Resource GetSystemResourceForRead(System.Guid resourceId);
	}
}
