/*
 * Declares adding mappings for one detected relationship, with no pipeline argument.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IDataSupplierSourceRelationshipMappingsAdder
{
    void AddMappings(IDetectedRelationship relationship);
}
