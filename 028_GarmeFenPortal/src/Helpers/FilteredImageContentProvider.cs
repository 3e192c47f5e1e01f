/*
 * Finds the images an HTML string refers to through CSS classes such as i-name. Matched class
 * names are deduplicated and looked up in a dictionary keyed by each image's CSS class. The
 * dictionary is built lazily, once, from the full image provider. Classes without an image are
 * dropped.
 */
using System.Text.RegularExpressions;
using Pelvazo.Collections;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers;

public class FilteredImageContentProvider : IFilteredImageContentProvider
{
    /// <summary>
    /// Matches a word boundary, then "i", then one or more "-word" parts. For example, the HTML
    /// class="btn i-arrow-left" yields "i-arrow-left".
    /// </summary>
    private readonly Regex _imageClassRegex = new("\\bi(?:-\\w+)+\\b", RegexOptions.Compiled);
    private readonly IAllImageContentProvider _innerImageProvider;
    private readonly Lazy<Dictionary<string, ContentPath>> _imagesDictionary;
    
    public FilteredImageContentProvider(IAllImageContentProvider innerImageProvider)
    {
       _innerImageProvider = innerImageProvider;
       _imagesDictionary = new Lazy<Dictionary<string, ContentPath>>(BuildImagesDictionary);
    }

    public IReadOnlyList<ContentPath> GetImagesForHtml(string html) => _imageClassRegex.Matches(html)
        .Cast<Match>()
        .Select(m => m.Value)
        .Distinct()
        .Select(Image)
        .NotNull()
        .ToList();
    
    /// <summary>
    /// Falls back to the light variant. For example, if "i-logo" has no entry but "i-logo-light"
    /// does, that path is returned; if neither exists, the result is null and NotNull removes it.
    /// </summary>
    private ContentPath? Image(string imageClass) => _imagesDictionary.Value.GetOrDefault(imageClass) ?? _imagesDictionary.Value.GetOrDefault(imageClass + "-light");
    
    private Dictionary<string, ContentPath> BuildImagesDictionary()
        => _innerImageProvider.Images.ToDictionary(image => image.CssClass());
}
