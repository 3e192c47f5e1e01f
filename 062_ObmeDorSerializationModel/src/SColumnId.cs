/*
 * Wraps a column identifier string so it is typed apart from plain strings.
 */
namespace ObmeDor.SerializationModel
{
	public class SColumnId
	{
		public string Value { get; set; }
	}
}
