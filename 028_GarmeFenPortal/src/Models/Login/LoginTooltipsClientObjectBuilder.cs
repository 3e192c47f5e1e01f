/*
 * Builds the login page's tooltips from only LoginTooltipProvider rather than every tooltip
 * provider.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Cultures;
using Pelvazo.Web.Core.Tooltips;

namespace GarmeFen.Portal.Models.Login
{
    [InstancePerDependency(As = new[] { typeof(LoginTooltipsClientObjectBuilder) })]
    public class LoginTooltipsClientObjectBuilder : TooltipsClientObjectBuilder
    {
        public LoginTooltipsClientObjectBuilder(ITooltipsGenerator tooltipsGenerator, LoginTooltipProvider tooltipProvider, ICultureProvider cultureProvider) : base(tooltipsGenerator, new ITooltipProvider[] { tooltipProvider }, cultureProvider)
        {
        }

        // Prefixing the base key with "Login:" keeps this reduced tooltip set's key apart from the
        // general one.
        public override string CacheKey => $"Login:{base.CacheKey}";
    }
}
