/*
 * Checks a proposed resource name: first whether it is empty, contains forbidden characters or
 * equals a reserved name, then whether it clashes with a sibling under the given parent. Sibling
 * clashes are found by conflict key, ignoring the resource being renamed and resources already
 * marked as conflicted, and are reported as a clash with a folder or with some other resource.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.Conflicts;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Core.Resources
{
  public class ResourceNameValidator : IResourceNameValidator
  {
    private readonly IResourceTypeInfoManager resourceTypeInfoManager;
    private readonly IConflictResourceService  conflictResourceService;

    public ResourceNameValidator(IResourceTypeInfoManager resourceTypeInfoManager, IConflictResourceService conflictResourceService)
    {
      this.resourceTypeInfoManager = resourceTypeInfoManager;
      this.conflictResourceService  = conflictResourceService;
    }

    /// <summary>
    /// Null and empty names both give Empty; the reserved-name match uses ==, so it is exact and
    /// case-sensitive.
    /// </summary>
    public NameValidateStatus ValidateResourceName(string resourceName)
    {
      if (resourceName.IsNullOrEmpty()) return NameValidateStatus.Empty;
      if (IsInvalidResourceName(resourceName)) return NameValidateStatus.Invalid;

      return NameValidateStatus.Success;
    }

    /// <summary>
    /// The cheap text checks run first, so a sibling lookup happens only for a well-formed name.
    /// </summary>
    public NameValidateStatus Validate(Resource existingChild, Resource parent, string childName)
    {
      var nameValidateMessage = ValidateResourceName(childName);
      if (nameValidateMessage != NameValidateStatus.Success) return nameValidateMessage;

      return GetResourceNameConflictStatus(existingChild, parent, childName);
    }

    private static bool IsInvalidResourceName(string resourceName) { return resourceName.IndexOfAny(NameValidateStatusHelper.InvalidResourceNameCharacters) >= 0 || NameValidateStatusHelper.ReservedNames.Any(name => name == resourceName); }

    private NameValidateStatus GetResourceNameConflictStatus(Resource existingChild, Resource parent, string childName)
    {
      // With no parent there are no siblings, so any valid name succeeds.
      if (parent == null) return NameValidateStatus.Success;

      var conflict = GetChildrenResourcesByNameConflictKey(existingChild, parent).Get(NameConflictKey(childName));
      if (conflict == null) return NameValidateStatus.Success;

      // The clash kind depends on the CLR type registered for the conflicting resource's type, so
      // a subclass of Folder also counts as a folder.
      return typeof(Folder).IsAssignableFrom(resourceTypeInfoManager.GetType(conflict.ResourceType)) ? NameValidateStatus.ConflictingWithFolder
                                                                                                : NameValidateStatus.ConflictingWithNonFolderResource;
    }

    private IDictionary<string, ResourceProperties> GetChildrenResourcesByNameConflictKey(Resource existingChild, Resource parent)
    {
      // Excluding existingChild lets a resource keep its own name on rename; existingChild is null
      // when creating a new child.
      return parent.GetChildResourceProperties()
                   .Where(r => existingChild == null || r.Id != existingChild.Id)
                   .Where(r => !conflictResourceService.IsConflictedResource(r))
                   .ToDictionarySafe(p => p.NameConflictKey);
    }

    /// <summary>
    /// Building a temporary ResourceProperties makes the proposed name's key come from the same
    /// NameConflictKey logic as the stored siblings.
    /// </summary>
    private static string NameConflictKey(string name) { return new ResourceProperties {Name = new Localization.LocalizableString(name)}.NameConflictKey; }
  }
}
