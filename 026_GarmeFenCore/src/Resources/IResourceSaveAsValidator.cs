/*
 * Validates a Save As of a resource into a destination under a new name; ValidateSaveStatus lists
 * success, overwrite and each refusal reason.
 */
namespace GarmeFen.Core.Resources
{
	public enum ValidateSaveStatus
	{
		Success,
		Overwrite,
		CannotOverwrite,
		NoAccess,
		SystemContent,
		ReadOnlyContent,
		InvalidDestination,
		DestinationNoLongerExists,
	}

	public interface IResourceSaveAsValidator
	{ 
		ValidateSaveResult ValidateSaveAs(Resource resource, Resource destination, string newName);
	}
}
