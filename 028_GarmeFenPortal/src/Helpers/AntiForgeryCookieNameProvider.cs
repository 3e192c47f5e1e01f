/*
 * Keeps the global AntiForgeryConfig.CookieName in step with the application database. At
 * start-up, and when initialization returns to Uninitialized, the name is the bare prefix. When
 * initialization completes, or when the database id setting changes, the database id value is
 * appended to it.
 */
using System.Web.Helpers;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Settings.New;
using Pelvazo.DependencyInjection;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IAppStartupStatusObserver), typeof(ISettingsChangedObserver), typeof(IStartable) })]
    public class AntiForgeryCookieNameProvider : IAppStartupStatusObserver, ISettingsChangedObserver, IStartable
    {
        private readonly DatabaseId _databaseId;
        private readonly string _defaultCookiePrefix;

        public AntiForgeryCookieNameProvider(DatabaseId databaseId, IProductInformation productInformation)
        {
            _databaseId = databaseId;
            // The prefix is AntiForgery.FieldName, an underscore, and the product name after
            // RemoveAllWhitespace; a product named "My Portal" gives FieldName + "_MyPortal".
            _defaultCookiePrefix = Pelvazo.Web.Core.AntiForgery.FieldName + "_" + productInformation.ProductName.RemoveAllWhitespace();
        }

        public void OnNext(InitializationStatus status)
        {
            if (status == InitializationStatus.Complete)
            {
                UpdateCookieName();
            }

            if (status == InitializationStatus.Uninitialized)
            {
                ResetCookieName();
            }
        }

        public void OnNext(System.Collections.Generic.IList<string> changedSettings)
        {
            if (changedSettings.Contains(_databaseId.Key))
            {
                UpdateCookieName();
            }
        }

        public void Start()
        {
            ResetCookieName();
        }

        private void ResetCookieName()
        {
            AntiForgeryConfig.CookieName = _defaultCookiePrefix;
        }

        private void UpdateCookieName()
        {
            AntiForgeryConfig.CookieName = CookieName;
        }

        // Appending the database id gives processes bound to different databases differently named
        // antiforgery cookies.
        public string CookieName => _defaultCookiePrefix + "_" + _databaseId.Value;
    }
}
