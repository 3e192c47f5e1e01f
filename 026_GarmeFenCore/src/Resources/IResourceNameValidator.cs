/*
 * Validates resource names alone or against a parent and an existing child, reporting Success,
 * Empty, Invalid, or a conflict with a folder or non-folder.
 */
namespace GarmeFen.Core.Resources
{
	public enum NameValidateStatus
	{
		Success,
		Empty,
		Invalid,
		ConflictingWithNonFolderResource,
		ConflictingWithFolder
	}

	public interface IResourceNameValidator
	{
		NameValidateStatus Validate(Resource existingChild, Resource parent, string childName);
		NameValidateStatus ValidateResourceName(string resourceName);
	}
}
