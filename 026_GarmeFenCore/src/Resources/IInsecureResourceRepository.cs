/*
 * Contract that fetches a resource by Guid for reading and deletes a resource.
 */
using System;

namespace GarmeFen.Core.Resources
{
    public interface IInsecureResourceRepository
    {
        Resource GetForRead(Guid id);
        void Delete(Resource resource);
    }
}
