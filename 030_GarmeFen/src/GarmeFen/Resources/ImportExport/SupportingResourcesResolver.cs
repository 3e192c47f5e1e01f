namespace GarmeFen.Resources.ImportExport
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using GarmeFen.Core.Caching;
   using GarmeFen.Core.Resources;
   using GarmeFen.Core.Security;
   using Pelvazo.Collections.Threading;
   using Pelvazo.Text;
   using Collections = System.Collections;
   using Security = GarmeFen.Core.Security;


   public static class SupportingResourcesResolver
   {
      public static void RemoveAndLinkSupportingResourcesAlreadyInPersistence(DisconnectedResourceSet resources, Folder destination)
      {
         // Mappings are computed before anything is removed, because the removal step decides
         // which supporting copies are still used by checking the persisted ids in these mappings.
         var resourceMappings = MapReferencedResourcesToExistingResources(resources, destination);
         RemoveUnusedSupportingResources(resources, resourceMappings);
         // Only mappings whose persisted id differs from the referenced id need rewriting; an
         // unchanged mapping would just replace an id with itself.
         foreach (ResourceMapping mapping in ChangedMappings(resourceMappings))
         {
            ResourceHelper.UpdateAllReferences(resources.AllResources, mapping.ReferencedId, mapping.PersistedId);
         }
      }

      private static List<ResourceMapping> MapReferencedResourcesToExistingResources(DisconnectedResourceSet resources, Folder destination)
      {
         return ReferencedResourceInfos(resources)
            .AsParallelInContext(WebContext.Current)
            .Select(
               info =>
               new ResourceMapping
               {
                  ReferencedId = info.ResourceId,
                  PersistedId = GetResourceIdByRelativePath(info.RelativePath, info.ResourceTypeName, destination) ?? info.SupportingResourceId ?? Guid.NewGuid()
               })
            .AsSequential()
            .ToList();
      }

      private static IEnumerable<ReferencedResourceInfo> ReferencedResourceInfos(DisconnectedResourceSet resources)
      {
         // Supporting items come first so that DistinctBy keeps their entry, which carries
         // SupportingResourceId, over a plain reference to the same id.
         return SupportingResourceInfos(resources).Concat(ResourceReferenceInfos(resources)).DistinctBy(i => i.ResourceId);
      }

      private static IEnumerable<ReferencedResourceInfo> SupportingResourceInfos(DisconnectedResourceSet resourceSet)
      {
         return resourceSet.SupportingResourceItems.Select(item => new ReferencedResourceInfo
         {
            ResourceId = item.Id,
            ResourceTypeName = item.Resource.ResourceTypeName,
            RelativePath = item.OriginalRelativePath,
            SupportingResourceId = item.Id
         });
      }

      private static IEnumerable<ReferencedResourceInfo> ResourceReferenceInfos(DisconnectedResourceSet resourceSet)
      {
         // To determine whether to use the existing resource we check whether the resource exists and is in the same place as before
         // We don't have to check whether the resource reference is actually a resource pointer, this method checks for this
         var resourceIdsInTheSet = resourceSet.Resources.Select(resource => resource.Id).ToHashSet();
         // Relative paths are built from the root folder path, so without one no reference can be
         // located and only supporting items get mapped.
         if (resourceSet.Metadata.RootFolderPath != null)
         {
            return
               resourceSet.Resources.SelectMany(resource => resource.GetPersistedReferences(false))
                  .Distinct()
                  .Where(reference => !resourceIdsInTheSet.Contains(reference.Id))
                  .Select(reference => ResourceInfo(resourceSet.Metadata.RootFolderPath, reference));
         }
         return Enumerable.Empty<ReferencedResourceInfo>();
      }

      private static ReferencedResourceInfo ResourceInfo(string rootFolderPath, IResourceReference reference)
      {
         var relativePath = ResourceHelper.GetRelativePath(rootFolderPath, reference.FolderPath, reference.Name?.Value);
         return new ReferencedResourceInfo
         {
            ResourceId = reference.Id,
            ResourceTypeName = reference.ResourceTypeName,
            RelativePath = relativePath.Select(s => s.ToLowerInvariant())
         };
      }

      private static Guid? GetResourceIdByRelativePath(IEnumerable<string> path, string resourceTypeName, Folder searchFolder)
      {
         // The walk starts at the destination folder, and ".." steps go up through
         // ParentProperties.
         IEnumerable<ResourceProperties> root = searchFolder.Properties.ToEnumerable();

         var intermediatePath = path.SkipLast(1);
         // The last part names the resource itself and is matched together with the type; the
         // earlier parts are folders. Last() throws when the path is empty.
         var resourcePathPart = path.Last();

         return intermediatePath.Aggregate(root, (resources, pathPart) =>
               pathPart == ".."
                  ? resources.Select(r => r.ParentProperties).NotNull()
                  : resources.SelectMany(r => MatchingChildren(r, pathPart)))
            .SelectMany(r => MatchingChildren(r, resourcePathPart))
            .Where(r => r.ResourceType == resourceTypeName)
            .Select(r => (Guid?)r.Id)
            .SingleOrDefaultIfMore();

         // Should really return the first match if there are multiple, there is no sensible way to do the matching because there
         // are many spurious problems here, like getting the resources in weird orders from queries and not filtering somewhere
         // so actually using FirstOrDefault gives insane results that are even more confusing than no result. In the long term
         // callers should not retain the same persisted Guids going from the reference to the supporting resource and back again
         // but should have a new resource reference for each copy they make
      }

      private static IEnumerable<ResourceProperties> MatchingChildren(ResourceProperties resource, string pathPart)
      {
         return Children(resource).Where(r => IsMatchingPathPart(r, pathPart));
      }

      private static IEnumerable<ResourceProperties> Children(ResourceProperties parent)
      {
         // Results are limited to what the current user can see, so resources the user cannot
         // access are never linked.
         return SecureResourceService.Static.SearchChildResourceProperties(parent.Id, User.CurrentUser);
      }

      private static bool IsMatchingPathPart(ResourceProperties resource, string pathPart)
      {
         // A path part can be either the bare name key or the key prefixed with the resource type
         // and a colon.
         return pathPart == resource.NameConflictKey || pathPart == resource.ResourceType + ":" + resource.NameConflictKey;
      }

      private static IEnumerable<ResourceMapping> ChangedMappings(List<ResourceMapping> resourceMappings)
      {
         return resourceMappings.Where(mapping => mapping.ReferencedId != mapping.PersistedId);
      }

      private static void RemoveUnusedSupportingResources(DisconnectedResourceSet resources, IEnumerable<ResourceMapping> referenceMappings)
      {
         if (resources.SupportingFolder != null)
         {
            // A supporting child is dropped when no mapping resolved to its id, meaning every
            // reference to it was linked to an existing resource instead.
            resources.SupportingFolder.Children.Extract(child => NoLongerUsed(referenceMappings, child));

            if (resources.SupportingFolder.Children.None())
            {
               // A supporting folder left empty is removed from the set too.
               resources.RemoveWhere(r => r == resources.SupportingFolder);
            }
         }
      }

      private static bool NoLongerUsed(IEnumerable<ResourceMapping> referenceMappings, DisconnectedResourceItem<Resource> child)
      {
         return referenceMappings.None(m => m.PersistedId == child.Id);
      }

      private class ResourceMapping
      {
         public Guid PersistedId { get; set; }

         public Guid ReferencedId { get; set; }
      }

      private class ReferencedResourceInfo
      {
         public Guid ResourceId;
         public string ResourceTypeName;
         public IEnumerable<string> RelativePath;
         public Guid? SupportingResourceId;
      }
   }
}
