using System;
using System.Collections.Generic;
using System.Globalization;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Per-user settings, culture choices, favorites and homepage.
	/// </summary>
	public interface IProfileOptions
	{
		/// <summary>
		/// This is used when the computer current DateTime needs to be overriden.
		/// This lets you run a report against as-of dates.
		/// When non-null, systemtime() returns this value.
		/// </summary>
		DateTime? CurrentDateOverride { get; set; }

		string EmailAddress { get; set; }

		bool ViewPersonalFolders { get; set; }
		IEnumerable<ResourceReference<Resource>> Favorites { get; }
		/// <summary>
		/// Set only through SetFavoritesAsHomepage; ClearHomepage unsets it.
		/// </summary>
		bool IsFavoritesHomepage { get; }
		IResourceReference ResourceHomepage { get; set; }

		CultureInfo FormattingCulture { get; set; }
		/// <summary>
		/// The Last… cultures record earlier choices, apart from the current FormattingCulture and
		/// Culture.
		/// </summary>
		CultureInfo LastFormattingCulture { get; set; }
		CultureInfo LastLogOnCulture { get; set; }
		CultureInfo LastCubeCulture { get; set; }

		/// <summary>
		/// The language culture (or ui culture) for the language the user wants the ui to display in.
		/// </summary>
		CultureInfo Culture { get; set; }

		void AddFavorite(ResourceReference<Resource> resource);

		void RemoveFavorite(ResourceReference<Resource> resource);

		void SetFavoritesAsHomepage();

		void ClearHomepage();

		/// <summary>
		/// Returns default(T) when the key has no value.
		/// </summary>
		T GetCustomOrDefault<T>(string key);

		void SetCustom<T>(string key, T value);

		/// <summary>
		/// Changes are kept only after Save is called with a profile service.
		/// </summary>
		void Save(IProfileService profileService);
	}
}
