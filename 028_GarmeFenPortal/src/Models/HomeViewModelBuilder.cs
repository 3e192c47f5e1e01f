/*
 * Builds the home page view model from injected services. It takes hashes of the ordered client
 * object scripts and of the style sheets, and the branding favicon. The splash CSS, script and
 * HTML are read through the embedded text reader. The splash script also depends on the request
 * session, on whether a custom logo is set and on whether customization is licensed.
 */
using System.Web.Mvc;
using GarmeFen.Core;
using GarmeFen.Licensing;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Helpers.Branding;
using GarmeFen.Portal.Helpers.StyleSheets;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Scripts;

namespace GarmeFen.Portal.Models
{
    public class HomeViewModelBuilder : IHomeViewModelBuilder
    {
        private readonly ConsumerClientObjectScripts _consumerClientObjectScripts;
        private readonly ConsumerStyleSheets _consumerStyleSheets;
        private readonly IEmbeddedTextReader _embeddedTextReader;
        private readonly IBranding _branding;
        private readonly IRequestContext _request;
        private readonly ILicensedFeaturesProvider _licensedFeatures;

        public HomeViewModelBuilder(ConsumerClientObjectScripts consumerClientObjectScripts, ConsumerStyleSheets consumerStyleSheets, IEmbeddedTextReader embeddedTextReader, IBranding branding, IRequestContext request, ILicensedFeaturesProvider licensedFeatures)
        {
            _consumerClientObjectScripts = consumerClientObjectScripts;
            _consumerStyleSheets = consumerStyleSheets;
            _embeddedTextReader = embeddedTextReader;
            _branding = branding;
            _request = request;
            _licensedFeatures = licensedFeatures;
        }

        /// <summary>
        /// Each call creates a new model and leaves LinkId unset. Splash markup is wrapped in
        /// MvcHtmlString, so the view writes it without HTML encoding.
        /// </summary>
        public HomeViewModel Create()
        {
            return new HomeViewModel
            {
                ClientObjectsScriptsHash = _consumerClientObjectScripts.OrderedScripts.Hash(),
                AllCssHash = _consumerStyleSheets.Hash(),
                FavIconUrl = _branding.FavIconUrl,
                SplashCss = new MvcHtmlString(SplashHelpers.SplashCss(_embeddedTextReader)),
                SplashScript = new MvcHtmlString(SplashHelpers.SplashJs(_embeddedTextReader, _request.Session, _branding.IsCustomLogo, _licensedFeatures.IsLicensed("GlobalPermissionAction.Customization"), false)),
                SplashHtml = new MvcHtmlString(SplashHelpers.SplashHtml(_embeddedTextReader))
            };
        }
    }
}
