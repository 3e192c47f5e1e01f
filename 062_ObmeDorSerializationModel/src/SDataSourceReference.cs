/*
 * Points at a data source by resource id and domain id, with a name.
 */
namespace ObmeDor.SerializationModel
{
	public class SDataSourceReference
	{
		public Guid ResourceId { get; set; }
		public Guid DomainId { get; set; }
		public string Name { get; set; }
	}
}
