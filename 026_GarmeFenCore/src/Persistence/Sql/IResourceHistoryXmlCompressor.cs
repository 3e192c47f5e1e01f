/*
 * Queries or turns on XML compression, either for the connected database or for one named by a
 * connection string; every call returns an XmlCompressionStatus.
 */
namespace GarmeFen.Core.Persistence.Sql
{
	public interface IResourceHistoryXmlCompressor
	{
		XmlCompressionStatus IsOnForConnectedDatabase();
		XmlCompressionStatus IsOn(string connectionString);
		XmlCompressionStatus TurnOnForConnectedDatabase();
		XmlCompressionStatus TurnOn(string connectionString);
	}
}
