/*
 * Loads the splash CSS, HTML and JavaScript from resources embedded in the assembly holding
 * SplashHelpers and appends a window.configureSplash call to the script. The quick-splash choice
 * combines a per-session flag with the appearance-customization switch, a custom logo and the
 * customization licence. The flag is written only when the full splash is chosen, so a session
 * shows the full splash once and the quick one afterwards.
 */
using System;
using System.Web;
using JetBrains.Annotations;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Portal.Helpers;
using Pelvazo.JsonSerialization;
using UsedImplicitlyAttribute = JetBrains.Annotations.UsedImplicitlyAttribute;
using GarmeFen.Portal.Pages;

namespace GarmeFen.Portal.Controls;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
static class SplashHelpers
{
   const string PreviouslyLoadedKey = "PreviouslyLoaded";
   
   public static string SplashCss(this IEmbeddedTextReader textReader) =>
      FileContent(textReader, "splash.css");

   public static string SplashHtml(this IEmbeddedTextReader textReader) =>
      FileContent(textReader, "splash.html");

   public static string SplashJs(this IEmbeddedTextReader textReader, [JetBrains.Annotations.CanBeNull] HttpSessionStateBase session, bool isCustomLogo, bool isLicensedForCustomization, bool forceQuick = false)
   {
      // || binds looser than &, so this is quick if already loaded, or if the switch, custom logo
      // and licence all hold; & evaluates all three operands.
      bool doQuickSplash =
         session?[PreviouslyLoadedKey] is true ||
         PortalSwitch.AppearanceCustomization.Enabled & isCustomLogo & isLicensedForCustomization;
      
      // Example: the first render in a session without a custom logo gives false and stores true,
      // so the next render gives true. With no session the flag is never stored and the full
      // splash repeats.
      if (!doQuickSplash && session is {})
         session[PreviouslyLoadedKey] = true;

      // The booleans go out as JSON literals in the order doQuickSplash, isCustomLogo, forceQuick,
      // and forceQuick stays false unless a caller passes it.
      return FileContent(textReader, "splash.js") +
             Environment.NewLine +
             $"window.configureSplash({doQuickSplash.PelvazoToJson()}, {isCustomLogo.PelvazoToJson()}, {forceQuick.PelvazoToJson()});";
   }

   /// <summary>
   /// Resource name is built from nameof parts, e.g. "splash.js" becomes
   /// "GarmeFen.Portal.Controls.Splash.splash.js".
   /// </summary>
   private static string FileContent(IEmbeddedTextReader textReader, string filename) =>
      textReader.GetText(typeof(SplashHelpers).Assembly, $"{nameof(Pelvazo)}.{nameof(BI)}.{nameof(Portal)}.{nameof(Controls)}.{nameof(Splash)}.{filename}");
}
