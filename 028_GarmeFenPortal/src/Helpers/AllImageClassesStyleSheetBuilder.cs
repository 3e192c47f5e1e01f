/*
 * Builds one stylesheet, with the id ImageClasses, that holds CSS classes for all known images.
 * Its Less content is generated once, lazily, on the first Build call, and every later Build
 * reuses it.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Helpers.StyleSheets;
using Pelvazo.Text;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers;

[SingleInstance(As = [typeof (AllImageClassesStyleSheetBuilder), typeof (IStyleSheetBuilder)])]
public class AllImageClassesStyleSheetBuilder : IStyleSheetBuilder
{
    public static readonly string StyleSheetId = "ImageClasses";

    private readonly Lazy<Less> _content;

    public AllImageClassesStyleSheetBuilder(IAllImageContentProvider imageContentProvider, IImageClassesContentBuilder contentBuilder)
    {
        // Lazy's default thread-safe mode runs the generation once even under concurrent first
        // calls. Because this is a single instance, image changes made after that point never
        // reach the stylesheet.
        _content = new Lazy<Less>(() => GenerateStyleSheet(imageContentProvider, contentBuilder));
    }

    private Less Content => _content.Value;

    private static Less GenerateStyleSheet(IAllImageContentProvider imageContentProvider, IImageClassesContentBuilder contentBuilder)
        => new(contentBuilder.Build(imageContentProvider.Images));

    /// <summary>
    /// The MD5 hash of the Less text is passed alongside the content, so identical content always
    /// yields the same hash.
    /// </summary>
    public IStyleSheet Build() => new CustomStyleSheet(StyleSheetId, Content, Content.Value.MD5Hash());
}
