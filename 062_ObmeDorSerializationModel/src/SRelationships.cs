namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// A relationship defined by a tree of clauses between this pipeline and its primary key
	/// pipeline.
	/// </summary>
	public class SFlexibleRelationship
	{
		public Guid Id { get; set; }
		public SPipelineReference PrimaryKeyResourceId { get; set; }
		public SClauseGroup RootClauseGroup { get; set; }
		public SLocalizableString Name { get; set; }
		public SLocalizableString Description { get; set; }
		public SRelationshipOrigin DetectionOrigin { get; set; }
		public double DetectionScore { get; set; }
	}

	public class SManyToManyRelationship
	{
		public Guid Id { get; set; }
		public SLocalizableString Name { get; set; }
		public SLocalizableString Description { get; set; }
		public SPipelineReference BridgeResourceId { get; set; }
		public SPipelineReference RelationToBridgeResourceId { get; set; }
	}

	public class SReferenceRelationship
	{
		public Guid Id { get; set; }
		public SLocalizableString Name { get; set; }
		public SLocalizableString Description { get; set; }
		public SRelationshipReference IntermediateDimension { get; set; }
		public SRelationshipReference ReferencedDimension { get; set; }
	}

	/// <summary>
	/// What a relationship looked like when it was last saved: a key-mapped (cube) relationship or
	/// a clause-based (flexible) one. Read it through <see cref="Accept{T}"/>.
	/// </summary>
	public abstract class SLastKnownRelationshipState
	{
		public SPipelineReference PrimaryKeyResourceId { get; set; }
		public string Name { get; set; }

		public abstract T Accept<T>(ISLastKnownRelationshipStateVisitor<T> visitor);
	}

	public class SLastKnownCubeRelationshipState : SLastKnownRelationshipState
	{
		public IList<SLastKnownRelationshipMappingState> Mappings { get; set; } = new List<SLastKnownRelationshipMappingState>();

		public override T Accept<T>(ISLastKnownRelationshipStateVisitor<T> visitor) => visitor.Visit(this);
	}

	public class SLastKnownFlexibleRelationshipState : SLastKnownRelationshipState
	{
		public SClauseGroup RootClauseGroup { get; set; }

		public override T Accept<T>(ISLastKnownRelationshipStateVisitor<T> visitor) => visitor.Visit(this);
	}

	public class SLastKnownRelationshipMappingState
	{
		public Guid Id { get; set; }
		public SColumnReference ForeignKey { get; set; }
		public SColumnReference PrimaryKey { get; set; }
	}
}
