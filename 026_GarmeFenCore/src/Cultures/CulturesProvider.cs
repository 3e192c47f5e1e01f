using System.Collections.Generic;
using System.Globalization;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Cultures;

/// <summary>
/// Every culture the framework knows (ICulturesProvider's callers: the culture lists of the portal
/// and the modeller, the model's default-culture check and summary).
/// </summary>
[SingleInstance(As = new[] { typeof(ICulturesProvider) })]
public class CulturesProvider : ICulturesProvider
{
    public IReadOnlyList<CultureInfo> AllCultures { get; } = CultureInfo.GetCultures(CultureTypes.AllCultures);
}
