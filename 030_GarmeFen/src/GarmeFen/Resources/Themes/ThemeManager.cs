/*
 * Resolves theme component values that may contain bracketed references against a ThemeStack
 * filled from the given themes. Entry points parse a reference with
 * ThemeComponentReferenceProvider and look up the stored value in the stack. They then expand
 * references inside that value recursively. An adjusted reference is resolved without its
 * adjustment first, then passed to Adjustment.AdjustComponent. A set of visited reference strings,
 * copied for each match, ends cycles by returning a repeated reference unchanged. Virtual hooks
 * let subclasses adjust or post-process values by component type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Collections;
using Pelvazo.Localization;
using Pelvazo.Reflection;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Themes
{
	public class ThemeManager : IThemeManager
	{
		/// <summary>
		/// The match is non-greedy, so "[A] and [B]" gives two matches rather than one that spans
		/// both. Nesting is not understood: in "[[A]]" the match is "[[A]".
		/// </summary>
		private static readonly Regex ReferencePattern = new Regex(@"\[.*?\]", RegexOptions.Compiled);

		/// <summary>
		/// Each access builds a new manager over Theme.Empty.
		/// </summary>
		public static ThemeManager Empty { get { return new ThemeManager(Theme.Empty); } }

		private readonly ThemeStack _themes;

		public ThemeManager(params ITheme[] themes)
			: this(themes.AsEnumerable())
		{
		}

		protected ThemeManager(IEnumerable<ITheme> themes)
		{
			_themes = new ThemeStack();
			themes.ForEach(_themes.AddTheme);
		}

		[return: NotNullIfNotNull("input")]
		public string ResolveReferences(string input)
		{
			return ResolveReferences(input, null);
		}

		[return: NotNullIfNotNull("input")]
		protected virtual string ResolveReferences(string input, HashSet<string> visitedSet)
		{
			if (!input.IsNotEmpty())
			{
				return input;
			}

			// Each match gets its own copy of the visited set, so sibling references do not block
			// each other, and "[A] [A]" resolves both. A null set stays null, and Dereference then
			// starts a fresh one.
			string result = ReferencePattern.Replace(input, match => ResolveReference(match, visitedSet?.ToHashSet()));
			return result;
		}

		private string ResolveReference(Match match, HashSet<string> visitedSet)
		{
			ThemeComponentReference reference = ThemeComponentReferenceProvider.Parse(match.Value);

			if (reference.IsValidReference)
			{
				ComponentType componentType = ThemeComponents.Helper.GetComponentType(reference.ReferenceKey);
				return ResolveReference(reference, match.Value, componentType, visitedSet);
			}

			// Bracketed text that does not parse to a valid key is left in the output as written.
			return match.Value;
		}

		[return: NotNullIfNotNull("input")]
		protected virtual string FollowReferences(string input, HashSet<string> visitedSet)
		{
			if (!input.IsNotEmpty())
			{
				return input;
			}

			// Unlike ResolveReferences, each match is dereferenced directly, with no
			// component-type lookup and no FixValueBasedOnReferenceType step.
			string result = ReferencePattern.Replace(input, match => Dereference(match.Value, visitedSet?.ToHashSet()));
			return result;
		}

		/// <summary>
		/// Eight swatch components times six shades gives 48 entries, ordered by component. Each
		/// entry wraps a reference string that this property does not resolve.
		/// </summary>
		public virtual IEnumerable<ComponentValueInfo> SwatchColors => SwatchComponents.SelectMany(component =>
			BuildColorShades(component).Select(shade => new ComponentValueInfo(shade, this)));

		public static readonly IEnumerable<BaseComponent> SwatchComponents = new[] {
			BaseComponent.White,
			BaseComponent.Black,
			BaseComponent.Accent1,
			BaseComponent.Accent2,
			BaseComponent.Accent3,
			BaseComponent.Accent4,
			BaseComponent.Accent5,
			BaseComponent.Accent6
		};

		/// <summary>
		/// Builds shades 0 to 5 as absolute default adjustments of the base color, in that order.
		/// </summary>
		private static IEnumerable<string> BuildColorShades(Enum baseColorKey) => new[] {
			ThemeComponents.Helper.ComponentReference(baseColorKey, 0, AdjustmentType.Default, AdjustmentDirection.Absolute),
			ThemeComponents.Helper.ComponentReference(baseColorKey, 1, AdjustmentType.Default, AdjustmentDirection.Absolute),
			ThemeComponents.Helper.ComponentReference(baseColorKey, 2, AdjustmentType.Default, AdjustmentDirection.Absolute),
			ThemeComponents.Helper.ComponentReference(baseColorKey, 3, AdjustmentType.Default, AdjustmentDirection.Absolute),
			ThemeComponents.Helper.ComponentReference(baseColorKey, 4, AdjustmentType.Default, AdjustmentDirection.Absolute),
			ThemeComponents.Helper.ComponentReference(baseColorKey, 5, AdjustmentType.Default, AdjustmentDirection.Absolute)
		};

		public string ResolveReference(string reference, ComponentType componentType)
		{
			return ResolveReference(reference, componentType, null);
		}

		private string ResolveReference(string reference, ComponentType componentType, HashSet<string> visitedSet)
		{
			ThemeComponentReference themeReference = ThemeComponentReferenceProvider.Parse(reference);

			return ResolveReference(themeReference, reference, componentType, visitedSet);
		}

		protected virtual string ResolveReference(ThemeComponentReference reference, string componentValue, ComponentType componentType, HashSet<string> visitedSet)
		{
			string resolvedValue = Dereference(reference, componentValue, visitedSet);
			string fixedValue = FixValueBasedOnReferenceType(componentType, resolvedValue);

			return fixedValue;
		}

		/// <summary>
		/// Wraps the raw value stored in the stack without resolving it. The indexer below returns
		/// the resolved value instead.
		/// </summary>
		public virtual ComponentValueInfo GetComponent(Enum key) => CreateComponent(_themes[key]);
		public ComponentValueInfo CreateComponent(string componentValue) => new ComponentValueInfo(componentValue, this);

		public string this[Enum key]
		{
			get
			{
				if (key == null)
				{
					throw new ArgumentNullException(nameof(key));
				}

				// Wrapping the key in brackets sends it down the same resolution path as a
				// reference found inside a value, including cycle tracking.
				string reference = "[" + ThemeComponents.Helper.EnumKeyToStringKey(key) + "]";
				ComponentType componentType = ThemeComponents.Helper.GetComponentType(key);

				return ResolveReference(reference, componentType, null);
			}
		}

		[return: NotNullIfNotNull("componentValue")]
		public string EvaluateComponentValue(string? componentValue)
		{
			if (!componentValue.IsNotEmpty())
			{
				return componentValue;
			}
			// Treats the whole string as a single reference rather than scanning it for embedded
			// ones. A value that is not a reference comes back unchanged.
			return Dereference(componentValue, null);
		}

		private string Dereference(string componentValue, HashSet<string> visitedSet)
		{
			ThemeComponentReference reference = ThemeComponentReferenceProvider.Parse(componentValue);

			return Dereference(reference, componentValue, visitedSet);
		}

		private string Dereference(ThemeComponentReference reference, string componentValue, HashSet<string> visitedSet)
		{
			if (reference.IsReference && reference.IsValidReference)
			{
				visitedSet ??= new HashSet<string>();

				// Add returns false for a reference already on this chain, and the reference text
				// is then returned as is. Example: if A holds "[B]" and B holds "[A]", resolving
				// "[A]" visits A and then B, meets "[A]" again, and yields "[A]".
				if (visitedSet.Add(componentValue))
				{
					ComponentType componentType = ThemeComponents.Helper.GetComponentType(reference.ReferenceKey!);

					if (reference.Adjustment != null)
					{
						// Rebuilds the bare reference without its adjustment and resolves it with
						// the same visited set. The resolved base value is then adjusted by
						// component type.
						string adjustableReference = Theme.ComponentReferenceStartToken + reference.Reference + Theme.ComponentReferenceEndToken;

						return AdjustComponent(componentType, ResolveReferences(adjustableReference, visitedSet), reference.Adjustment);
					}

					// A null value from the stack becomes an empty string.
					return FollowReferences(_themes[reference.ReferenceKey], visitedSet) ?? string.Empty;
				}
			}

			return componentValue;
		}

		protected virtual string FixValueBasedOnReferenceType(ComponentType componentType, string value)
		{
			// The base implementation returns the value unchanged, so type-specific fixes come
			// only from overrides.
			return value;
		}
		/// <summary>
		/// Applies a relative adjustment to the fully resolved value of key, as returned by the
		/// indexer.
		/// </summary>
		public string AdjustComponent(Enum key, AdjustmentType adjustmentType, int adjustment) =>
			AdjustComponent(ThemeComponents.Helper.GetComponentType(key), this[key], new Adjustment(adjustment, adjustmentType, AdjustmentDirection.Relative));

		[return: NotNullIfNotNull("componentValue")]
		protected virtual string AdjustComponent(ComponentType componentType, string componentValue, Adjustment adjustment)
		{
			return adjustment.AdjustComponent(componentValue, componentType);
		}

		public string GetComponentValueCaption(string componentValue)
		{
			ThemeComponentReference componentReference = ThemeComponentReferenceProvider.Parse(componentValue);
			if (componentReference.IsReference && componentReference.IsValidReference)
			{
				// Uses the localized enum name when the key's enum type carries
				// LocalizableEnumAttribute; otherwise it uses the raw reference text. A value that
				// is not a valid reference is returned as given.
				string componentValueCaption = componentReference.ReferenceKey.GetType().GetCustomAttributes<LocalizableEnumAttribute>(false).SingleOrDefault() != null ?
				componentReference.ReferenceKey.GetLocalized() :
				componentReference.Reference!;

				if (componentReference.Adjustment != null)
				{
					ComponentType componentType = ThemeComponents.Helper.GetComponentType(componentReference.ReferenceKey);

					// The suffix is computed from the resolved value of the base key and appended
					// to the caption.
					string adjustmentValueCaption = componentReference.Adjustment.GetComponentCaptionSuffix(componentType, this[componentReference.ReferenceKey]);
					return componentValueCaption + adjustmentValueCaption;
				}
				return componentValueCaption;
			}
			return componentValue;
		}

		public string Hash() => _themes.Hash();
	}
}
