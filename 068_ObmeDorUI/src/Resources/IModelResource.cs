/*
 * Extends the base model resource with an organization id and an optional parent, plus modules,
 * owners and referenced calculations, each with its own add and remove calls.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Persistence;

namespace ObmeDor.UI.Resources;

public interface IModelResource : IModelResourceBase,IResource,IPersistedObject
{
    Guid OrganizationId { get; }

    Resource? Parent { get; }

    void AddModule(ModelModuleInfo moduleInfo);
    /// <summary>
    /// Removal takes only a module name, while addition takes a full ModelModuleInfo.
    /// </summary>
    void RemoveModule(string moduleName);

    IReadOnlyList<GarmeFen.Core.Security.User> ModelOwners { get; }

    void AddModelOwner(GarmeFen.Core.Security.User modelOwner);
    void RemoveModelOwner(string name);

    List<ResourceReference<Pelvazo.Query.QueryParts.PelvazoCalculatedMember>> ReferencedCalculations { get; }
    void AddReferencedCalculation(Guid calculationId);
    void RemoveReferencedCalculation(Guid calculationId);

    ResourceReference<DataSourceResource> PrimaryDataSource { get; }
}
