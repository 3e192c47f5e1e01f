/*
 * Describes one virtual application. Path and Name are always read through Id, so they cannot
 * drift from the identifier.
 */
namespace Pelvazo.IisManager.Models
{
	public class VirtualApplicationModel
	{
		public VirtualApplicationModel(ApplicationIdentifier id)
		{
			Id = id;
		}

		public ApplicationIdentifier Id { get; }

		public VirtualApplicationPath Path => Id.ApplicationPath;
		public string Name => Id.ApplicationName;

		/// <summary>
		/// Set by the factory after construction, as is PhysicalPath.
		/// </summary>
		public ApplicationPoolModel ApplicationPool;

		public string PhysicalPath;
	}
}
