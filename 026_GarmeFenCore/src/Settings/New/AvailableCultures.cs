/*
 * Setting that stores a list of cultures in the system settings store as semicolon-separated
 * names. The built-in supported cultures are always part of the value and come ahead of any stored
 * ones.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Core.Settings.New
{
    public class AvailableCultures : SettingBase<ISystemSettingsStore, IReadOnlyCollection<CultureInfo>>
    {
        public AvailableCultures([NotNull] ISystemSettingsStore store) : base(store) { }

        public override string Key => "AvailableCultures";
        public static IReadOnlyList<string> SupportedCultures => new[] { "en", "da", "de", "fr", "es", "nl", "tr", "pt" };

        protected override IReadOnlyCollection<CultureInfo> DefaultValue => SupportedCultureInfos;

        /// <summary>
        /// Rebuilt on every access from the fixed list of culture names.
        /// </summary>
        public static IReadOnlyList<CultureInfo> SupportedCultureInfos => SupportedCultures.Select(CultureInfo.GetCultureInfo).ToList();

        /// <summary>
        /// Defaults come first, then stored cultures, with duplicates removed. A stored value of
        /// "de;sv" yields en, da, de, fr, es, nl, tr, pt, sv.
        /// </summary>
        public override IReadOnlyCollection<CultureInfo> Value => DefaultValue.Concat(base.Value).Distinct().ToList();


        protected override string Serialize (IReadOnlyCollection<CultureInfo> value)
        {
            // CultureInfo.ToString gives the culture name, such as "da", which Deserialize turns
            // back into a culture.
            return value.Select(c => c.ToString()).Join(";");
        }

        protected override IReadOnlyCollection<CultureInfo> Deserialize (string serializedValue)
        {
            // Names are trimmed and deduplicated. Unknown or empty names become null and are
            // dropped. If nothing usable remains, the defaults are returned instead.
            var cultures = serializedValue.Split(";").Select(c => c.Trim()).Distinct().Select(TryGetCultureInfo).NotDefaultOrEmpty().ToList();

            if (!cultures.Any())
            {
                return DefaultValue;
            }
            return cultures;
        }

        private static CultureInfo TryGetCultureInfo (string culture)
        {
            try
            {
                return culture.IsNotEmpty() ? CultureInfo.GetCultureInfo(culture) : null;
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }
    }
}
