/*
 * Lists the roles a generated cube column can play.
 */
namespace ObmeDor.CubeModelBuilders
{
	public enum ColumnType
	{
		Fk,
		Pk,
		Measure,
		Attribute
	}
}
