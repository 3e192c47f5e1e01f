using GarmeFen.Core;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// The title the administration pages (admin, administration token) show: the branded application's name
    /// followed by "Administration".
    /// </summary>
    public class AdminPageTitle
    {
        private readonly IBrandingParameters _brandingParameters;

        public AdminPageTitle(IBrandingParameters brandingParameters)
        {
            _brandingParameters = brandingParameters;
        }

        public string Title => $"{_brandingParameters.ApplicationName} Administration";
    }
}
