#nullable enable
namespace Pelvazo.Web.Core.Localization;

using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public partial class PreferredCulturePicker {
  /// <summary>
  /// The first candidate the application has content in, as the nearest supported culture (e.g. "pt-BR" gives
  /// "pt"); null candidates and unsupported ones are passed over; null when none is available.
  /// </summary>
  private CultureInfo? FirstAvailableLanguage(IEnumerable<CultureInfo?> candidates) =>
    candidates.Where(c => c != null)
              .Select(c => applicationCultures.FindNearestSupportedCulture(c!))
              .FirstOrDefault(c => c != null);
}
