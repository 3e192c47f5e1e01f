/*
 * A filter is rooted at one clause group, which stays null when unset.
 */
namespace ObmeDor.SerializationModel
{
	public class SFilterSettings
	{
		public SClauseGroup RootClauseGroup { get; set; }
	}
}
