/*
 * SafeResourceRenamer gives a resource a duplicate-style name until its conflict key no longer
 * matches any key in a set, by default the keys of its siblings. SavingResourceTagManager runs a
 * tag rename or delete through a non-saving manager and saves the resource as a new revision only
 * when that operation reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Core.Resources
{
  public class SafeResourceRenamer : ISafeResourceRenamer
  {
    private readonly INameConflictFormatter nameConflictFormatter;

    public SafeResourceRenamer(INameConflictFormatter nameConflictFormatter) { this.nameConflictFormatter = nameConflictFormatter; }

    public void RenameOnConflict(Resource resource)
    {
      // A root resource has no parent whose children could clash, so it is never renamed.
      if (resource.IsRootResource) return;

      RenameOnConflict(resource, SiblingResourcesByNameConflictKey(resource));
    }

    private static ICollection<string> SiblingResourcesByNameConflictKey(Resource resource) => resource.Parent.GetChildResourceProperties().Where(r => r.Id != resource.Id).Select(r => r.NameConflictKey).ToHashSet();

    public void RenameOnConflict(Resource resource, ICollection<string> nameConflictKeys)
    {
      var name = resource.Name.Value;
      // Nothing changes when the current key is free; resource.Name is then left as it was.
      if (nameConflictKeys.Contains(resource.NameConflictKey))
      {
        var copyNumber = 1;

        // Every attempt is built from the original name with a rising copy number 1, 2, 3 and so
        // on, so candidates are not built on top of each other; the loop stops at the first
        // candidate whose key is not in the collection.
        resource.Name = new Localization.LocalizableString(nameConflictFormatter.GetNameForDuplicate(name, copyNumber++));
        while (nameConflictKeys.Contains(resource.NameConflictKey)) resource.Name = new Localization.LocalizableString(nameConflictFormatter.GetNameForDuplicate(name, copyNumber++));
      }
    }
  }

  public class SavingResourceTagManager : IDefaultResourceTagManager
  {
    private readonly NonSavingResourceTagManager nonSavingResourceTagManager;
    private readonly IResourceRepository         resourceSaver;

    public SavingResourceTagManager(NonSavingResourceTagManager nonSavingResourceTagManager, IResourceRepository resourceSaver)
    {
      this.nonSavingResourceTagManager = nonSavingResourceTagManager;
      this.resourceSaver               = resourceSaver;
    }

    public bool RenameTag(Resource resource, string oldName, string newName) { return PerformActionAndSaveResource(resource, () => nonSavingResourceTagManager.RenameTag(resource, oldName, newName)); }

    public bool DeleteTag(Resource resource, string tagName) { return PerformActionAndSaveResource(resource, () => nonSavingResourceTagManager.DeleteTag(resource, tagName)); }

    private bool PerformActionAndSaveResource(Resource resource, Func<bool> action)
    {
      // The save is skipped when the tag action returns false, so a failed rename or delete leaves
      // storage untouched.
      var operationSucceed = action();
      if (operationSucceed) 
        resourceSaver.SaveOrCreate(resource, Persistence.ResourceRevision.CreateNew);

      return operationSucceed;
    }
  }
}
