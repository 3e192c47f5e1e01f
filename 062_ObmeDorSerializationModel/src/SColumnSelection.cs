namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// A list of selected column names as strings, empty by default.
	/// </summary>
	public class SColumnSelection
	{
		public IList<string> Columns { get; set; } = new List<string>();
	}
}
