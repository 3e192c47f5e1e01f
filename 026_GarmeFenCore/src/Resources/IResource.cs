/*
 * Base resource contract over IPersistedObject: settable localizable name and description, plus a
 * read-only IsPersisted flag.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources
{
	public interface IResource : IPersistedObject
	{
		LocalizableString Name { get; set; }
		LocalizableString Description { get; set; }
		bool IsPersisted { get; }
	}
}
