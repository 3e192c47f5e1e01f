namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// One hop in a lookup path, naming the relationship it follows.
	/// </summary>
	public class SLookupPathPart
	{
		public SRelationshipReference RelationshipReference { get; set; }
	}
}
