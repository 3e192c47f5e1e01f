/*
 * Collects theme lookups: the default theme read as a system resource, the themes the current user
 * may pick, fixed theme identifiers, and ThemeReference, which exposes a resource reference as an
 * ITheme. The theme lists are deferred LINQ queries built on each property read, so every
 * enumeration searches resources again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Serilog;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using GarmeFen.Core;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.Themes
{
	public static class ThemeHelper
	{
		public static readonly Guid DefaultThemeId = new Guid("88f244fe-d3ca-4764-a80d-1050bd118fc5");

		[CanBeNull]
		public static Theme DefaultTheme
		{
			get
			{
				// The cast throws if the resource isn't a Theme; a null resource stays null, hence
				// CanBeNull.
				var systemResource = SystemResourceService.Static.GetSystemResourceForRead(DefaultThemeId);
				return (Theme)systemResource;
			}
		}

		/// <summary>
		/// Keeps themes in the current organization (null when there is none) that meet three
		/// conditions. They aren't in another user's personal folder, they apply to at least one
		/// resource type, and no ancestor has the backwards-compatibility folder id.
		/// </summary>
		public static IEnumerable<Theme> AvailableResourceThemes =>
			from theme in CurrentUserResourceService.Static.SearchAllResources(Organization.Current?.TypedId, new CachedResourceTypeFilter<Theme>()).Cast<Theme>()
			where ResourceHelper.NotInOtherPersonalFolders(theme.Properties, User.CurrentUser)
			where theme.ApplicableResourceTypes.Any()
			where theme.AncestryProperties.None(r => r.UniqueId == Organization.BackwardsCompatibilityFolderGuid.ToString())
			select theme;

		public static IEnumerable<Theme> AvailableColorSchemes =>
			from theme in AvailableResourceThemes
			where theme.ApplicableResourceTypes.Contains("ColorScheme")
			select theme;
	}

	public static class ThemeIds
	{
		public static readonly Guid DefaultId = Guid.Empty;

		public static readonly Guid BI2010SP2DefaultId = new Guid("aaf1f90a-a7a8-4102-93ac-d30d078ad58e");
		
		public static readonly Guid BI2011SP1DefaultColorsId = new Guid("d5cad205-f779-4f42-9289-5258541b8ad2");
		
		public static readonly Guid DynamicsId = new Guid("980d9e82-0416-4a3a-8bfa-92c3c5a64eab");
		
		public static readonly Guid FinancialId = new Guid("633498fb-bc1a-4f6b-b04f-950e056b08ba");
	}

	public static class ColorThemeIds
	{
		public static readonly string SequentialGreen = "a618c3f3eecc4d66af8ea133a354c538";
	}

	[Serializable]
	public class ThemeReference: ITheme
	{
		public ResourceReference<Theme> Reference { get; set; } = new ResourceReference<Theme>(new Theme());

		/// <summary>
		/// An unresolved reference falls back to Theme.Empty, so the indexer, IsEmpty and Hash have
		/// a theme to ask.
		/// </summary>
		private ITheme Theme => Reference.ResourceForRead ?? Resources.Themes.Theme.Empty;

		/// <summary>
		/// Inherited references report Guid.Empty, the same value as ThemeIds.DefaultId.
		/// </summary>
		public Guid Id =>
			Reference.ReferenceType == ResourceReferenceType.InheritFromParentFolder
				? Guid.Empty
				: Reference.Id;

		public string this[Enum key] => Theme[key];

		public bool IsEmpty => Theme.IsEmpty;

		public string Hash() => Theme.Hash();
	}
}
