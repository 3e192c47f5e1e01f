/*
 * Holds a display name, a database name, and a flag about using the display name for the database.
 */
namespace ObmeDor.SerializationModel
{
	public class SDatabaseObjectName
	{
		public string Display { get; set; }
		public string Database { get; set; }
		public bool ShouldUseDisplayForDatabase { get; set; }
	}
}
