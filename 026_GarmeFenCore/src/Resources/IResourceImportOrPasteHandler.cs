/*
 * Hooks around import or paste: a pre step given the resource, its Cut or Copy source and the
 * destination root, and a post step given the conflict resolution that returns a bool. Untyped and
 * contravariant generic forms mirror each other.
 */
namespace GarmeFen.Core.Resources
{
	public interface IResourceImportOrPasteHandler
	{
		void OnPreImportOrPaste(Resource resource, PasteSource source, Resource destinationRoot);
		bool OnPostImportOrPaste(Resource resource, PasteSource source, ConflictResolution conflictResolution);
	}

	public interface IResourceImportOrPasteHandler<in T> where T : Resource
	{
		void OnPreImportOrPaste(T resource, PasteSource source, Resource destinationRoot);
		bool OnPostImportOrPaste(T resource, PasteSource source, ConflictResolution conflictResolution);
	}
}
