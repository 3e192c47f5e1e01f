/*
 * Checks whether a resource can be a Save As destination; both the untyped and the contravariant
 * generic forms promise a non-null SaveAsDestinationValidationResult.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Core.Resources
{
	public interface IResourceSaveAsDestinationValidator
	{
		[NotNull]
		SaveAsDestinationValidationResult IsValidDestinationForSaveAs(Resource destination);
	}

	public interface IResourceSaveAsDestinationValidator<in T> where T : Resource
	{
		[NotNull]
		SaveAsDestinationValidationResult IsValidDestinationForSaveAs(T destination);
	}
}
