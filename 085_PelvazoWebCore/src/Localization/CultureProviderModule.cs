/*
 * Builds culture providers that try the profile culture, then the request culture, then the
 * profile's last culture, with a fallback that picks the first supported available culture. The
 * container registration includes the profile and request sources according to the FromProfile and
 * FromRequest flags. The static factories build the same chain by hand: one for a known profile
 * and organization, one before the application is initialized that uses only the request. Every
 * result is wrapped in LazyCultureProvider around a BestCultureProvider.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Web;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.DependencyInjection;
using New = GarmeFen.Core.Settings.New;

namespace Pelvazo.Web.Core.Localization
{
    public class CultureProviderModule : Module
    {
        public bool FromProfile { get; set; }

        public bool FromRequest { get; set; }

        protected override void Load(ContainerBuilder builder)
        {
            // ToList resolves the providers once inside this callback; without it, every
            // enumeration by BestCultureProvider would rerun the iterator and resolve again.
            builder
                .Register(c => new LazyCultureProvider(
                    new BestCultureProvider(GoodCultureProviders(c).ToList(),
                        CreateFallbackCultureProvider(c.Resolve<New.AvailableCultures>()))))
                .As<ICultureProvider>();
        }

        /// <summary>
        /// FromProfile controls both profile entries, which bracket the request entry; with both
        /// flags false the list is empty and only the fallback answers.
        /// </summary>
        private IEnumerable<IMightProvideCultureInfo> GoodCultureProviders(IComponentContext context)
        {
            if (FromProfile)
            {
                yield return context.Resolve<ProfileCultureProvider>();
            }

            if (FromRequest)
            {
                yield return context.Resolve<RequestCultureProvider>();
            }

            if (FromProfile)
            {
                yield return context.Resolve<ProfileLastCultureProvider>();
            }
        }

        public static ICultureProvider CreateProvider(HttpContextBase httpContext, Profile profile, Organization organization)
        {
            var goodCultureProviders = new List<IMightProvideCultureInfo>();

            // Profile-based sources need both a profile and an organization; the request source
            // below is always added.
            if (profile is not null && organization is not null)
                goodCultureProviders.Add(new ProfileCultureProvider(profile, organization.TypedId));

            var availableCultures = StaticSettingFactory.GetSystemSetting<New.AvailableCultures>();

            goodCultureProviders.Add(new RequestCultureProvider(
                new Request(httpContext.Request), 
                new GarmeFen.Core.Cultures.ApplicationCultures()));

            if (profile is not null && organization is not null)
                goodCultureProviders.Add(new ProfileLastCultureProvider(profile, organization.TypedId));

            return new LazyCultureProvider(
                new BestCultureProvider(
                    goodCultureProviders,
                    CreateFallbackCultureProvider(availableCultures)));
        }

        public static ICultureProvider CreateProviderBeforeAppInitialized(HttpContextBase httpContext)
        {
            var goodCultureProviders = new List<IMightProvideCultureInfo>();
            // Available cultures are read from the static store through SafeSystemSettingsStore
            // rather than through GetSystemSetting as in CreateProvider.
            var availableCultures = new New.AvailableCultures(
                new SafeSystemSettingsStore(new StaticSettingFactory.StaticSystemSettingsStore()));

            goodCultureProviders.Add(new Web.Core.Localization.RequestCultureProvider(
                new Request(httpContext.Request),
                new GarmeFen.Core.Cultures.ApplicationCultures()));

            return new LazyCultureProvider(
                new BestCultureProvider(
                    goodCultureProviders,
                    CreateFallbackCultureProvider(availableCultures)));
        }

        /// <summary>
        /// Shared by all three construction paths, so every chain ends in the same fallback.
        /// </summary>
        private static ICultureProvider CreateFallbackCultureProvider(New.AvailableCultures availableCultures)
        {
            return new FirstSupportedCultureProvider(availableCultures, New.AvailableCultures.SupportedCultures);
        }
    }
}
