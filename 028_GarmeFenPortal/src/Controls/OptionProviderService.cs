/*
 * Caches one option provider per state pocket, current page key and provider type, creating it on
 * the first request and storing it back in the pocket. A pocket that is absent from the session is
 * rejected with InvalidOperationException before any lookup.
 */
using System;

namespace GarmeFen.Portal.Controls
{
    public static class OptionProviderService
    {
        const string OptionProviderStatePocketKey = "A6AAFDC7-2736-4bb0-B83F-BA729C6D1ED1";

        public static T FromStatePocketKey<T>(string statePocketKey) where T : EventHandlingOptionProvider, new()
        {
            var statePocket = StaticStatePocketProvider.GetExisting(statePocketKey);
            if (!statePocket.ExistsInSession())
            {
                throw new InvalidOperationException("Can't create/extract a ControlOptionItemProvider using a non-existent statepocket.");
            }

            // Providers of the same type on different pages of one pocket get separate keys.
            var key = OptionProviderStatePocketKey + "." + PageKey.Current + "." + typeof(T).Name;
            var provider = statePocket[key] as T;
            if (provider == null)
            {
                provider = EventHandlingOptionProvider.Create<T>(statePocket);
                statePocket[key] = provider;
            }
            return provider;
        }
    }
}
