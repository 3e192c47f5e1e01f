/*
 * Names the revision, snapshot date and compensating columns for a cube relationship.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public interface IHistoryRelationshipLookupColumnNames
    {
        string GetRevisionColumnName(ICubeRelationship relationship);

        string GetSnapshotDateColumnName(ICubeRelationship relationship);

        string GetCompensatingColumnName(ICubeRelationship relationship);
    }
}
