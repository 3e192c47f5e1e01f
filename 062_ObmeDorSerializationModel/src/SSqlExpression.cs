namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// A SQL statement that also records whether its text must be recalculated.
	/// </summary>
	public class SSqlExpression : SSqlStatement
	{
		/// <summary>
		/// Indicates if this statement's text has changed and needs to be recalculated.
		/// </summary>
		public bool StatementHasChanged { get; set; }
	}
}
