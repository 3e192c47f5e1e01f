/*
 * Builds a ModelServerMappingSet from resource references, keeping only references whose resource
 * type, looked up by its type name, is assignable to IRequiresAModelServer. For each kept
 * reference it reads the current model server name and id from the read view of the resource and
 * stores them with the reference. The filter is what makes the cast to IRequiresAModelServer safe
 * to perform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.ImportExport
{
  public class ModelServerMappingSetFactory : IModelServerMappingSetFactory
  {
    private readonly IResourceTypeInfoManager _resourceTypeInfoManager;

    public ModelServerMappingSetFactory([NotNull] IResourceTypeInfoManager resourceTypeInfoManager)
    {
      _resourceTypeInfoManager = resourceTypeInfoManager ?? throw new ArgumentNullException(nameof(resourceTypeInfoManager));
    }

    public ModelServerMappingSet Create(IEnumerable<IResourceReference> resources)
    {
      // Where and Select run lazily, but the set's constructor calls ToList, so each resource is
      // checked and read exactly once, during this call.
      return new ModelServerMappingSet(resources.Where(RequiresAModelServer).Select(rr =>
      {
        IRequiresAModelServer requiresAModelServer = (IRequiresAModelServer)rr.ResourceForRead;
        return new ModelServerMapping(rr, requiresAModelServer.CurrentModelServerName?.Value, requiresAModelServer.ModelServerId);
      }));
    }

    private bool RequiresAModelServer(IResourceReference resource)
    {
      Type type = _resourceTypeInfoManager.GetType(resource.ResourceTypeName);
      // Type.IsAssignableFrom returns false for a null type, so a type name the manager cannot
      // resolve simply drops that resource.
      return typeof(IRequiresAModelServer).IsAssignableFrom(type);
    }
  }
}
