/*
 * Extends IResourcePointer with access to the target. Writable and readable instances, properties,
 * folder path and description may each be null, per CanBeNull, while ReferenceType, ResourceExists
 * and IsUsable are non-nullable. RefreshFromPersistence takes no arguments and returns nothing.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Resources
{
	public interface IResourceReference : IResourcePointer
	{
		[CanBeNull]
		Resource ResourceForWrite { get; }
		[CanBeNull]
		Resource ResourceForRead { get; }
		[CanBeNull]
		ResourceProperties ResourceProperties { get; }
		ResourceReferenceType ReferenceType { get; }
		string ResourceTypeName { get; }
		void RefreshFromPersistence();
		bool ResourceExists { get; }
		bool IsUsable { get; }
		[CanBeNull]
		string FolderPath { get; }
		[CanBeNull]
		LocalizableString Description { get; }
	}
}
