/*
 * Supplies a TabularRelationshipGraph from a parameterless method.
 */
namespace ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships
{
    public interface ITabularRelationshipGraphProvider
    {
        TabularRelationshipGraph GetTabularRelationshipGraph();
    }
}
