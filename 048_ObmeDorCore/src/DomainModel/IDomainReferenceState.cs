/*
 * Three small contracts on DomainObjectId. Objects and references expose a read-only Id. Reference
 * state is an IResourcePointer with a settable Id, resource Guid and name.
 */
using System;
using GarmeFen.Core.Resources;

namespace ObmeDor.Core.DomainModel
{
    public interface IHasDomainId
    {
        DomainObjectId Id { get; }
    }

    public interface IDomainObjectReference
    {
        DomainObjectId Id { get; }
    }
    public interface IDomainReferenceState : IResourcePointer
    {
        DomainObjectId Id { get; set; }
        Guid ResourceId { get; set; }
        string Name { get; set; }
    }


}
