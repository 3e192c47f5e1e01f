/*
 * Hands the import of a relationship state to the cube or flexible importer according to its kind,
 * passing the same pipeline to either; any other state kind throws from Match.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public class RelationshipImporter : IRelationshipImporter
	{
		private ICubeRelationshipImporter _CubeRelationshipImporter;
		private IFlexibleRelationshipImporter _FlexibleRelationshipImporter;

		public RelationshipImporter(ICubeRelationshipImporter cubeRelationshipImporter,
			IFlexibleRelationshipImporter flexibleRelationshipImporter)
		{
			_CubeRelationshipImporter = cubeRelationshipImporter;
			_FlexibleRelationshipImporter = flexibleRelationshipImporter;
		}

		public IRelationshipState Import(IPipeline pipeline, IRelationshipState relationshipState) =>
			relationshipState.Match<IRelationshipState>(
				cube: cube => _CubeRelationshipImporter.ImportRelationship(pipeline, cube),
				flex: flex => _FlexibleRelationshipImporter.ImportRelationship(pipeline, flex)
			);
	}
}
