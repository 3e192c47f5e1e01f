/*
 * Picks the content, formatting and cube cultures from the user's profile options and the
 * languages sent with the current request. Each of the three settings has its own fallback order,
 * and each ends at ApplicationCultures.DefaultCulture.
 */
namespace Pelvazo.Web.Core.Localization;

using System.Globalization;
using System.Linq;
using global::Autofac.AttributeExtensions;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;
using Pelvazo.Collections;

[SingleInstance(As = [typeof(IPreferredCulturePicker)])]
public partial class PreferredCulturePicker: IPreferredCulturePicker {
  private readonly IApplicationCultures applicationCultures;
  private readonly IRequestContext requestContext;

  public PreferredCulturePicker(IApplicationCultures applicationCultures, IRequestContext requestContext) {
    this.applicationCultures = applicationCultures;
    this.requestContext = requestContext;
  }

  public CultureSet PreferredCultures(IProfileOptions? profileOptions) {
    var browserCultures = ParseRequestLanguages();
    return new CultureSet {
      Content = FirstAvailableLanguage([profileOptions?.Culture, ..browserCultures, profileOptions?.LastLogOnCulture]) ?? ApplicationCultures.DefaultCulture,
      Formatting = profileOptions?.FormattingCulture ?? browserCultures.FirstOrDefault() ?? profileOptions?.LastFormattingCulture ?? ApplicationCultures.DefaultCulture,
      Cube = profileOptions?.Culture ?? browserCultures.FirstOrDefault() ?? profileOptions?.LastCubeCulture ?? ApplicationCultures.DefaultCulture
    };
  }

  private CultureInfo[] ParseRequestLanguages() {
    // With no request, only profile values and the default can be chosen.
    if (!requestContext.IsAvailable) {
      return [];
    }

    return requestContext.Request.UserLanguages.Select(GetCultureInfo).NotNull().ToArray();
  }

  private static CultureInfo? GetCultureInfo(string browserLanguage) {
    try {
      // Drops the quality suffix, so "en-US;q=0.8" becomes "en-US". Unknown names throw, return
      // null, and are filtered out by NotNull.
      return CultureInfo.GetCultureInfo(browserLanguage.Split(';')[0]);
    } catch (CultureNotFoundException) { }

    return null;
  }
}
