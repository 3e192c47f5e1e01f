/*
 * Holds the active CultureSet in an AsyncLocal, so each async flow sees its own cultures, falling
 * back to the default set. OverrideCultures swaps the value and returns a disposable that puts
 * back the prior value. Every change also resets the thread's UI culture.
 */
using System;
using System.Globalization;
using System.Threading;
using Pelvazo.Utilities;

namespace GarmeFen.Core.Cultures {
    public static class CurrentCultures {
        /// <summary>
        /// The disposable restores the value captured here, not a default. Nested overrides must
        /// therefore be disposed in reverse order, or an outer override will be reinstated too
        /// early.
        /// </summary>
        public static IDisposable OverrideCultures(CultureSet cultureSet) {
            var previous = ContextCultures.Value;
            ContextCultures.Value = cultureSet;
            return Disposable.Create(() => ContextCultures.Value = previous);
        }

        public static CultureInfo Content
            => CultureSet.Content;

        public static CultureInfo Formatting
            => CultureSet.Formatting;

        public static CultureInfo Cube
            => CultureSet.Cube;

        /// <summary>
        /// The namespace-qualified Cultures.CultureSet is needed because this property's own name,
        /// CultureSet, hides the type.
        /// </summary>
        public static CultureSet CultureSet
            => ContextCultures.Value ?? Cultures.CultureSet.Default;

        public static CultureInfo DefaultCulture => ApplicationCultures.DefaultCulture;

        // Another version's form, read by 028's LanguageResourceManager and culture setup: the
        // content culture does not vary by key here, and a provider overrides through its set.
        public static CultureInfo GetContentCultureForKey(string key)
            => Content;

        public static IDisposable OverrideCultureProvider(ICultureProvider cultureProvider)
            => OverrideCultures(cultureProvider.CultureSet);

        static readonly AsyncLocal<CultureSet> ContextCultures 
            = new AsyncLocal<CultureSet>(OnCulturesChanged);

        /// <summary>
        /// The handler runs on every change, including when the value is restored and when it flows
        /// into or out of an async context. A null set yields the invariant UI culture.
        /// </summary>
        static void OnCulturesChanged(AsyncLocalValueChangedArgs<CultureSet> change) {
            CultureInfo.CurrentUICulture = change.CurrentValue?.Content ?? CultureInfo.InvariantCulture;
        }
    }
}
