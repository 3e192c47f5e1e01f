/*
 * Exposes the available cultures as one read-only list.
 */
using System.Collections.Generic;
using System.Globalization;

namespace GarmeFen.Core.Cultures;

public interface ICulturesProvider
{
    IReadOnlyList<CultureInfo> AllCultures { get; }
}
