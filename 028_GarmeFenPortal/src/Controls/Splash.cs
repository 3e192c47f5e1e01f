/*
 * Renders the splash screen as an inline style block, then the splash markup, then a script, all
 * taken from embedded resources through SplashHelpers.
 */
using System.Web.UI;
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using GarmeFen.Core;
using GarmeFen.Portal.Helpers.Branding;
using GarmeFen.Licensing;
using GarmeFen.Portal.Modules;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls;

public class Splash : Control
{
   IEmbeddedTextReader _embeddedTextReader;
   IBranding _branding;
   IRequestContext _request;
   ILicensedFeaturesProvider _licensedFeatures;

   public Splash()
   {
      // The four services come through FakeInjection in the parameterless constructor rather than
      // constructor parameters, and Render relies on all of them being assigned.
      FakeInjection.Construct.With((IEmbeddedTextReader embeddedTextReader, IBranding branding, IRequestContext request, ILicensedFeaturesProvider licensedFeatures) =>
      {
         _embeddedTextReader = embeddedTextReader;
         _branding = branding;
         _request = request;
         _licensedFeatures = licensedFeatures;
      });
   }

   protected override void Render(HtmlTextWriter writer)
   {
      writer.RenderBeginTag(HtmlTextWriterTag.Style);
      writer.Write(SplashHelpers.SplashCss(_embeddedTextReader));
      writer.RenderEndTag();
      writer.Write(SplashHelpers.SplashHtml(_embeddedTextReader));
      writer.RenderBeginTag(HtmlTextWriterTag.Script);
      // Building the script can set the session's PreviouslyLoaded flag, so each render changes
      // whether later renders in the same session get the quick splash.
      writer.Write(SplashHelpers.SplashJs(
         _embeddedTextReader,
         _request.Session,
         _branding.IsCustomLogo,
         _licensedFeatures.IsLicensed("GlobalPermissionAction.Customization")));
      writer.RenderEndTag();
   }
}
