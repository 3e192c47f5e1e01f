/*
 * Covariant typed view of a referenced resource: id, name, type name, read and write instances,
 * properties, existence, folder path and description. Covariance lets details of a subtype stand
 * in as details of Resource; Clone returns the same contract.
 */
using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Resources
{
	public interface IResourceReferenceDetails<out T> where T : Resource
	{
		System.Guid Id { get; }
		LocalizableString Name { get; }
		string ResourceTypeName { get; }
		T ResourceForRead { get; }
		T ResourceForWrite { get; }
		ResourceProperties Properties { get; }
		bool ResourceExists { get; }
		string ResourceFolderPath { get; }
		LocalizableString Description { get; }
		IResourceReferenceDetails<T> Clone();
	}
}
