/*
 * Reads and writes one profile's options for one organization through a string-keyed dictionary.
 * That dictionary is the same object held in the profile's AllOptions, so every setter changes the
 * profile at once and Save only persists it. The typed properties are thin wrappers over
 * GetCustomOrDefault and SetCustom. Favorites are stored as a Guid array, the homepage as a Guid
 * with Guid.Empty meaning none, and cultures by name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// A profile's options in one organization: read from and written to the profile's option dictionary for that
	/// organization (Profile.AllOptions), kept when Save is called. Null stands for "no profile": its options
	/// live only in memory and Save keeps nothing.
	/// </summary>
	public class ProfileOptions : IProfileOptions
	{
		public static readonly IProfileOptions Null = new ProfileOptions(null, Guid.Empty);

		private readonly Profile _profile;
		private readonly Guid _organizationId;
		private readonly SerializableDictionary<string, object> _options;

		public ProfileOptions(IProfile profile, Guid organizationId)
		{
			// The explicit cast requires the concrete Profile class; any other IProfile throws
			// InvalidCastException.
			_profile = (Profile)profile;
			_organizationId = organizationId;
			if (_profile == null)
			{
				_options = new SerializableDictionary<string, object>();
			}
			else if (!_profile.AllOptions.TryGetValue(organizationId, out _options))
			{
				_options = new SerializableDictionary<string, object>();
				// The new empty dictionary is added to the profile right away, so just
				// constructing options for a new organization changes the profile in memory,
				// although nothing is saved.
				_profile.AllOptions[organizationId] = _options;
			}
		}

		public DateTime? CurrentDateOverride
		{
			get => GetCustomOrDefault<DateTime?>(nameof(CurrentDateOverride));
			set => SetCustom(nameof(CurrentDateOverride), value);
		}

		public string EmailAddress
		{
			get => GetCustomOrDefault<string>(nameof(EmailAddress));
			set => SetCustom(nameof(EmailAddress), value);
		}

		public bool ViewPersonalFolders
		{
			get => GetCustomOrDefault<bool>(nameof(ViewPersonalFolders));
			set => SetCustom(nameof(ViewPersonalFolders), value);
		}

		private Guid[] FavoriteIds => GetCustomOrDefault<Guid[]>("Favorites") ?? new Guid[0];

		public IEnumerable<ResourceReference<Resource>> Favorites => FavoriteIds.Select(id => new ResourceReference<Resource>(id));

		public bool IsFavoritesHomepage => GetCustomOrDefault<bool>(nameof(IsFavoritesHomepage));

		public IResourceReference ResourceHomepage
		{
			get
			{
				var id = GetCustomOrDefault<Guid>(nameof(ResourceHomepage));
				return id == Guid.Empty ? null : new ResourceReference<Resource>(id);
			}
			set
			{
				// Setting a resource homepage turns off the favorites homepage. A null reference
				// stores Guid.Empty, which the getter reads back as null.
				SetCustom(nameof(ResourceHomepage), value?.Id ?? Guid.Empty);
				SetCustom(nameof(IsFavoritesHomepage), false);
			}
		}

		public CultureInfo FormattingCulture { get => GetCulture(nameof(FormattingCulture)); set => SetCulture(nameof(FormattingCulture), value); }
		public CultureInfo LastFormattingCulture { get => GetCulture(nameof(LastFormattingCulture)); set => SetCulture(nameof(LastFormattingCulture), value); }
		public CultureInfo LastLogOnCulture { get => GetCulture(nameof(LastLogOnCulture)); set => SetCulture(nameof(LastLogOnCulture), value); }
		public CultureInfo LastCubeCulture { get => GetCulture(nameof(LastCubeCulture)); set => SetCulture(nameof(LastCubeCulture), value); }
		public CultureInfo Culture { get => GetCulture(nameof(Culture)); set => SetCulture(nameof(Culture), value); }

		public void AddFavorite(ResourceReference<Resource> resource)
		{
			// Duplicates are skipped: with favorites [A], adding A leaves [A] and adding B gives
			// [A, B].
			if (!FavoriteIds.Contains(resource.Id))
			{
				SetCustom("Favorites", FavoriteIds.Concat(new[] { resource.Id }).ToArray());
			}
		}

		public void RemoveFavorite(ResourceReference<Resource> resource)
		{
			SetCustom("Favorites", FavoriteIds.Where(id => id != resource.Id).ToArray());
		}

		public void SetFavoritesAsHomepage()
		{
			SetCustom(nameof(ResourceHomepage), Guid.Empty);
			SetCustom(nameof(IsFavoritesHomepage), true);
		}

		public void ClearHomepage()
		{
			SetCustom(nameof(ResourceHomepage), Guid.Empty);
			SetCustom(nameof(IsFavoritesHomepage), false);
		}

		public T GetCustomOrDefault<T>(string key)
		{
			// A stored value of another type reads as the default: an int stored under a bool key
			// gives false. A boxed DateTime does match DateTime?, and a stored null never matches,
			// so it also gives the default.
			return _options.TryGetValue(key, out var value) && value is T typed ? typed : default(T);
		}

		public void SetCustom<T>(string key, T value)
		{
			_options[key] = value;
		}

		public void Save(IProfileService profileService)
		{
			if (_profile != null)
			{
				profileService.Save(_profile, _organizationId);
			}
		}

		private CultureInfo GetCulture(string key)
		{
			var name = GetCustomOrDefault<string>(key);
			// The culture is rebuilt from its stored name; CultureInfo.GetCultureInfo throws
			// CultureNotFoundException for a name the system does not know.
			return name == null ? null : CultureInfo.GetCultureInfo(name);
		}

		private void SetCulture(string key, CultureInfo culture)
		{
			SetCustom(key, culture?.Name);
		}
	}
}
