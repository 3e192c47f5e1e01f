/*
 * Provides one shared culture provider whose content, formatting and cube cultures each return
 * CurrentCultures.DefaultCulture.
 */
using System.Globalization;

namespace GarmeFen.Core.Cultures;

public class DefaultCultureProvider : ICultureProvider
{
    private static DefaultCultureProvider? _instance;

    private DefaultCultureProvider()
    {
    }

    public static DefaultCultureProvider Instance => _instance ?? (_instance = new DefaultCultureProvider());

    public CultureInfo ContentCulture => CurrentCultures.DefaultCulture;
    public CultureInfo FormattingCulture => CurrentCultures.DefaultCulture;
    public CultureInfo CubeCulture => CurrentCultures.DefaultCulture;
    /// <summary>
    /// Each read builds a fresh CultureSet from the three properties, so it reflects DefaultCulture
    /// at that moment.
    /// </summary>
    public CultureSet CultureSet => new CultureSet { Content = ContentCulture, Formatting = FormattingCulture, Cube = CubeCulture };
}
