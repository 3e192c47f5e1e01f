/*
 * Lazily builds three lookup tables, once, from every enum type in this assembly whose full name
 * starts with this class's namespace: dotted key to enum value, enum value to dotted key, and enum
 * value to its ComponentType. Each public accessor runs the guarded population before reading the
 * tables. The dotted keys feed the bracketed component references built here and the localized
 * labels shown for a theme.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using Pelvazo.Text;
using Pelvazo.Threading;

namespace GarmeFen.Resources.Themes.ThemeComponents
{
	public static class Helper
	{
		private static string _namespace;
		public static string Namespace
		{
			get
			{
				if (_namespace == null)
				{
					// The value comes from the getter's declaring type, so it is Helper's own
					// namespace. The check is not locked, but any racing callers compute the same
					// string.
					_namespace = MethodBase.GetCurrentMethod().DeclaringType.Namespace;
				}
				return _namespace;
			}
		}

		private static readonly object _lock = new object();
		/// <summary>
		/// This flag is set only at the end of PopulateComponentCache. PopulateComponentCacheSafe
		/// tests it both before and after taking the lock, so the population work runs once.
		/// </summary>
		private static bool populationComplete = false;
		private static SortedDictionary<string, Enum> _keyDictionary;
        public static IDictionary<string, Enum> KeyDictionary
        {
            get
            {
                PopulateComponentCacheSafe();
                return _keyDictionary;
            }
        }
		private static Dictionary<Type, Dictionary<int, string>> _keyStringDictionary;
		public static string EnumKeyToStringKey(Enum key)
		{
			PopulateComponentCacheSafe();
			// The enum value is read as a 16-bit integer, so a value outside short range throws
			// OverflowException. An enum type outside this namespace throws KeyNotFoundException.
			return _keyStringDictionary[key.GetType()][Convert.ToInt16(key, CultureInfo.InvariantCulture)];
		}

		private static Dictionary<Type, Dictionary<int, ComponentType>> _componentTypeCache;
		public static ComponentType GetComponentType(Enum key)
		{
			PopulateComponentCacheSafe();
			return _componentTypeCache[key.GetType()][Convert.ToInt16(key, CultureInfo.InvariantCulture)];
		}



		private static void PopulateComponentCacheSafe()
		{
			if (!populationComplete)
			{
				using (PelvazoLock.Lock(_lock))
				{
					if (!populationComplete)
					{
						PopulateComponentCache();
					}
				}
			}
		}
		
		private static void PopulateComponentCache()
		{
			if (_keyDictionary == null)
			{
				_keyDictionary = new SortedDictionary<string, Enum>(StringComparer.Ordinal);
				_keyStringDictionary = new Dictionary<Type, Dictionary<int, string>>();
				_componentTypeCache = new Dictionary<Type, Dictionary<int, ComponentType>>();
				foreach (Type type in typeof (Helper).Assembly.GetTypesSafe())
				{
					if (type.FullName.StartsWith(Namespace, StringComparison.Ordinal) && typeof (Enum).IsAssignableFrom(type))
					{
						// Drops the namespace and its dot, e.g.
						// "GarmeFen.Resources.Themes.ThemeComponents.Font.Size" becomes
						// "Font.Size".
						string namespaceSubstring = type.FullName.Substring(Namespace.Length + 1);
						_keyStringDictionary[type] = new Dictionary<int, string>();
						_componentTypeCache[type] = new Dictionary<int, ComponentType>();
						foreach (string name in Enum.GetNames(type))
						{
							string key = namespaceSubstring + "." + name;
							Enum enumValue = (Enum)Enum.Parse(type, name);
							// Names that share one value map to the same integer. The later name
							// overwrites the earlier one in the integer-keyed tables, while each
							// name keeps its own entry in _keyDictionary.
							int keyInt = Convert.ToInt16(enumValue, CultureInfo.InvariantCulture);
							_keyDictionary[key] = enumValue;
							_keyStringDictionary[type][keyInt] = key;

							var attributesArray = type.GetField(name).GetCustomAttributes(typeof (ComponentTypeAttribute), false) as ComponentTypeAttribute[];
							// Enum members without a ComponentTypeAttribute default to
							// BuiltinColor.
							_componentTypeCache[type][keyInt] = attributesArray != null && attributesArray.Any() ? attributesArray.Single().ComponentType : ComponentType.BuiltinColor;
						}
					}
				}
				populationComplete = true;
			}
		}

		
		public static string ComponentReference(this Enum key)
		{
			return ComponentReference(key, 0, AdjustmentType.Default, AdjustmentDirection.Relative);
		}

		public static string ComponentReference(Enum key, int adjustment, AdjustmentType adjustmentType = AdjustmentType.Default, AdjustmentDirection direction = AdjustmentDirection.Relative)
		{
			// A zero adjustment adds no suffix, so the one-argument overload yields just
			// "[Font.Size]".
			string adjustmentString = adjustment == 0 ? string.Empty : BuildAdjustmentString(adjustment, adjustmentType, direction);
			return "[" + EnumKeyToStringKey(key) + adjustmentString + "]";
		}

		private static string BuildAdjustmentString(int adjustment, AdjustmentType adjustmentType, AdjustmentDirection adjustmentDirection)
		{
			// Absolute adjustments use ':' and lose their sign, because the magnitude goes through
			// Math.Abs. Relative ones use '-' or '+'; for example, 10 relative gives '+', then the
			// type token, then '10'.
			var directionString = adjustmentDirection == AdjustmentDirection.Absolute ? ":"
								: adjustment < 0 ? "-"
								: "+";
			var adjustmentTypeString = AdjustmentTypeHelper.AdjustmentTypeToken(adjustmentType);
			var adjustmentString = Math.Abs(adjustment).ToPlainString();
            return directionString + adjustmentTypeString + adjustmentString;

        }
        /// <summary>
        /// Pattern whitespace is ignored. The regex matches '[', a dotted word name, and optionally
        /// a '+', ':' or '-' sign, one letter from s, l, a, d or b in either case, and digits, then
        /// ']'.
        /// </summary>
        public static readonly Regex ThemeComponentReferenceRegex = new Regex(@"\[(?<component>[\w\.]+)(?:    (?<sign>[\+:-])    (?<adjustmentType>[sladb])?    (?<adjustment>\d+))?\]", RegexOptions.IgnoreCase | RegexOptions.Compiled  | RegexOptions.IgnorePatternWhitespace);

		/// <summary>
		/// Gets a localized label to be used when showing a theme to an end user.
		/// The last two parts of the dotted component name, joined by an underscore, are looked up in the theme text resources.
		/// Example:
		/// 	"ValueFormatIndicator.FontConditionSettings.ForeColor" => "Font Color" if ThemeText.FontConditionSettings_ForeColor == "Font Color"
		///		
		/// If no valid text is found in the theme text resources, the component name itself is returned.
		/// </summary>
		/// <param name="component">The dotted component name.</param>
		/// <returns>The localized label, or the component name.</returns>
        public static string GetNamespaceLabel(string component)
		{
            // GetThemeLabel turns "A.B.C" into the resource key "B_C"; a name without dots is used
            // as is.
            var possibleLabel = ThemeText.ResourceManager.GetString(GetThemeLabel(component));
            return  possibleLabel != null  && possibleLabel.IsNotEmptyOrWhiteSpace() ? possibleLabel : component;
            
		}

        private static string GetThemeLabel(string name)
        {
            return name.Split(".").TakeLast(2).Join("_");
            
        }
    }
}
